/*
 * Holds a dinosaur's sensing, hearing and attack settings, its sounds and its on-screen health
 * bar, and turns each hit into an event for the dinosaur's state machine. A hit lowers hp, shows
 * and updates the bar, then posts EnemyBeHited with the hitter attached. When hp reaches zero, the
 * hit region sets the score and Dead switches the machine to Death and reports the kill. The
 * dinosaur field must be assigned before any hit or destroy, because hits, deaths and destroys all
 * go through it.
 */
using UnityEngine;

public class DinosaurStatus : BaseStatus {
    public float sensingRange = 10;
    public float _hearRange = 40.0f;		//听觉范围
    public float _attackRange = 10.0f;		//攻击范围
    public float _attackInternal = 3.0f;	//攻击间隔
    [HideInInspector]
    public bool hithead;
    [HideInInspector]
    public bool _behited;
    /// <summary>
    /// Entries are suffixes for the Attack clip names; the attack state cycles through slots 1
    /// onward, so slot 0 is never played.
    /// </summary>
    public byte[] _attack = new byte[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
    public AudioClip _shoutClip;
    public AudioClip _stepClip;
    [HideInInspector]
    public float _hurtTime = 0.5f;
    [HideInInspector]
    public float _timer = 0.0f;
    public UISlider _slider;
    bool sliderShow;
    public bool isvisible;
    public States.Dinosaur dinosaur;
    void OnDestroy()
    {
        States.AIContainer.Instance.RemoveEnemy(dinosaur);
    }

    public override void ApplyDamage(int damage, AS_BulletHiter.BodyRegion region, GameObject hiter)
    {
        // Hits on a dinosaur whose hp is already zero or less are ignored, so scoring and Dead run
        // only once.
        if (hp <= 0) return;

        hp -= damage;
        if (!sliderShow)
        {
            sliderShow = true;
            _slider.gameObject.SetActive(true);
        }
        // Example: hp 150 of totalhp 200 gives 0.75; the float cast keeps integer division from
        // giving 0.
        _slider.value = (float)hp / totalhp;

        States.StateEvent evt = new States.StateEvent();
        evt.msg = States.EventType.EnemyBeHited;

        evt.obj = hiter;
        dinosaur._fsm.PostEvent(evt);

        // Damage that takes hp to zero or below scores the kill and then runs Dead, after the hit
        // event has already been posted.
        if (hp <= 0)
        {
            ComputeScore(region);
            Dead();
        }

        base.ApplyDamage(damage, region, hiter);
    }

    public override void Dead()
    {
        if (sliderShow)
        {
            _slider.gameObject.SetActive(false);
        }
        dinosaur._fsm.TranslateState("Death");
        GameManager.instance.KillEnemy(score);
        base.Dead();
    }

    /// <summary>
    /// A head kill adds double score (score 10 gives 20) and counts a head shot; body, leg and arm
    /// add score once; any other region adds nothing.
    /// </summary>
    void ComputeScore(AS_BulletHiter.BodyRegion region)
    {
        switch (region)
        {
            case AS_BulletHiter.BodyRegion.Head:
                hithead = true;
                GameManager.instance.headShotNum++;
                GameManager.instance._CurScore += score * 2;
                break;
            case AS_BulletHiter.BodyRegion.Body:
                GameManager.instance._CurScore += score;
                break;
            case AS_BulletHiter.BodyRegion.Leg:
                GameManager.instance._CurScore += score;
                break;
            case AS_BulletHiter.BodyRegion.Arm:
                GameManager.instance._CurScore += score;
                break;
            default:
                break;
        }
    }
}
