/*
 * Base component with three empty virtual hooks, for damage, death and explosion, that subclasses
 * can override.
 */
using UnityEngine;

public class ObjectStatus : MonoBehaviour
{
    public virtual void ApplyDamage()
    {
    }
    public virtual void Dead()
    {

    }
    public virtual void Explosion()
    {

    }
}
