/*
 * Three walking modes; None is the zero value of any field.
 */
namespace States
{
    public enum WalkType
    {
        None,
        Patrol,
        Wander
    }
}
