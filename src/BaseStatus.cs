using UnityEngine;

public class BaseStatus : MonoBehaviour {
    protected int totalhp;
    public float _walkSpeed;	//走路速度
    public float _runSpeed;		//奔跑速度
    public int _damage;
    public int hp = 200;
    public int score = 10;

    public float DestroyTime = 3.0f;
    // Use this for initialization
    void Start()
    {
        // The starting hp is recorded as the maximum for health bar ratios in Start, after a
        // spawner has set hp.
        totalhp = hp;
    }

    public virtual void ApplyDamage(int damage,AS_BulletHiter.BodyRegion region, GameObject hiter) { }
    public virtual void Dead() { }
}
