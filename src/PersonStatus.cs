/*
 * Holds a person's combat stats and links the status to its Person AI. ApplyDamage lowers hp and
 * calls Dead once when hp first reaches zero, and hits after death are ignored. Dead moves the AI
 * into its Death state and reports that person to GameManager. OnDestroy removes the person from
 * the shared AI registry.
 */
using UnityEngine;

public class PersonStatus : BaseStatus
{

    public States.Person person;
    public bool hasShout;   // 只喊叫一次

    public bool _haveGun;
    public int _courage; // 勇气值，0-100 ， <=30 将害怕
    public AudioClip _shoutClip;
    public AudioClip _dieClip;
    public int _hitRate = 60;//命中率
    public float _fireRange = 50f;  //射击范围
    /// <summary>
    /// Countdown that Person.UpdateFightback decrements each frame; it fires when this reaches 0.
    /// </summary>
    public int frames = 10; // 十帧射击一次
    public float sensingRange = 20f;
    void OnDestroy()
    {
        // Needs person to have been set, which PersonSpawn does after spawning.
        States.AIContainer.Instance.RemovePerson(person);
    }
    public override void ApplyDamage(int damage, AS_BulletHiter.BodyRegion region, GameObject hiter)
    {
        // Once dead, further damage is ignored, and base.ApplyDamage is not reached either.
        if (hp <= 0)
        {
            return;
        }

        hp -= damage;
      
        // Example: with hp 20 and damage 25, hp goes to -5 and Dead runs before the base handling.
        if (hp <= 0)
            Dead();
        base.ApplyDamage(damage, region, hiter);
    }

    /// <summary>
    /// 对象死亡，状态变化
    /// </summary>
    public override void Dead()
    {
        // The FSM must already contain a Death state, which Person.AddStates registers.
        person._fsm.TranslateState("Death");
        GameManager.instance.person = person;
        GameManager.instance.ShowFree();
    }
    void GameOver()
    {
        GameManager.instance.GameOver();
    }
   
}
