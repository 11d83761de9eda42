using UnityEngine;

public class ExplosiveStatus : ObjectStatus {

    public float ExplosionRange = 2.0f;
    public int ExplosionDamege = 200;
    public float Power = 10f;
    public float DestroyTime = 2.0f;

	public override void ApplyDamage()
	{
		Dead();
		base.ApplyDamage();
	}

	/// <summary>
	/// The object is destroyed DestroyTime seconds after it explodes, not at once.
	/// </summary>
	public override void Dead()
	{
		base.Dead();
		Explosion();
		Destroy(gameObject,DestroyTime);
	}
    public override void Explosion()
    {
        // Every collider in range takes full damage regardless of distance, including colliders on
        // this object itself. An object with several colliders is hit once per collider. The blast
        // has no attacker, so the hitter is null.
        Collider[] cols = Physics.OverlapSphere(transform.position, ExplosionRange);
        
        for(int i = 0 ; i < cols.Length ; i++)
        {
            Rigidbody temp;
            if (temp = cols[i].GetComponent<Rigidbody>())
                temp.AddExplosionForce(Power, transform.position, ExplosionRange, 10);

            BaseStatus tempStatus;
            if (tempStatus = cols[i].GetComponent<BaseStatus>())
                tempStatus.ApplyDamage(ExplosionDamege, AS_BulletHiter.BodyRegion.Body,null);
        }
        base.Explosion();
    }
}
