/*
 * Kicks a tire's Rigidbody away when hit, either along a hitter's axes or along each contact
 * normal. Any collider that enters its trigger applies the kick, with no tag check.
 */
using UnityEngine;

public class TireStatus : MonoBehaviour {
	Rigidbody rgd;
	public int kickPower = 100;
	// Use this for initialization
	void Awake () {
		rgd = GetComponent<Rigidbody> ();
	}
    public void OnHit(Transform transform)
    {
        TakeAway(transform);
    }
    public void OnHit(ContactPoint[] contacts)
    {
        TakeAway(contacts);
    }
	void TakeAway(Transform transform){
        // Same unnormalised direction as the palm tree: with kickPower 100 an unrotated hitter
        // gives (100, 100, 100).
        Vector3 force = (transform.forward + transform.right + transform.up) * kickPower;
        // Forces y positive, so the tire always lifts.
        force.y = Mathf.Abs(force.y);
        rgd.AddForce(force);
		rgd.AddTorque (Random.rotation.eulerAngles * kickPower);
	}
    void TakeAway(ContactPoint[] contacts)
    {
        // Each contact point adds its own force and random torque.
        foreach (ContactPoint p in contacts)
        {
            Vector3 force = p.normal * kickPower;
            force.y = Mathf.Abs(force.y);
            rgd.AddForce(force);
            rgd.AddTorque(Random.rotation.eulerAngles * kickPower);
        }
    }
	void OnTriggerEnter(Collider other){
        // Uses the entering collider's own transform as the hitter.
        OnHit(other.transform);
	}
}
