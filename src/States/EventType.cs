/*
 * Event kinds by which StateWithEventMap finds a state's action for a posted event.
 */
namespace States
{
    public enum EventType
    {
        None,
        EnemyBeHited,
        TargetDisappear,
        EnemyCall,
        PlayerShoot,
        TargetDead,
        GameWin,
        GameOver,
        EnemyCome,
        PersonShout,
        EnemyTransferTarget,
        EnemyDie
    }
}
