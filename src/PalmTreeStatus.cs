/*
 * Knocks a palm tree's Rigidbody away when it is hit, using either a hitter's transform or the
 * contacts of a collision. Collisions from objects whose root is tagged Enemy apply the kick. When
 * such an object leaves, its collider is switched to a trigger. Any collider that enters this
 * object's trigger is switched back to solid.
 */
using UnityEngine;

public class PalmTreeStatus : MonoBehaviour {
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
    public void OnHit(Collision collision)
    {
        TakeAway(collision);
    }
	void TakeAway(Transform transform){
        // Direction is the sum of the hitter's three axes, which is not normalised: an unrotated
        // hitter with kickPower 100 gives (100, 100, 100), about 173 in length.
        Vector3 force = (transform.forward + transform.right + transform.up) * kickPower;
        // Flipping y to positive means the tree is always pushed upward, never down.
        force.y = Mathf.Abs(force.y);
        rgd.AddForce(force);
		// The torque uses the Euler angles of a random rotation, each 0–360, scaled by kickPower,
		// so the spin is random.
		rgd.AddTorque (Random.rotation.eulerAngles * kickPower);
	}
    void TakeAway(Collision collision)
    {
        // Each contact point adds its own force and torque, so a collision with three contacts
        // kicks three times as hard.
        foreach (ContactPoint p in collision.contacts)
        {
            Vector3 force = p.normal * kickPower;
            force.y = Mathf.Abs(force.y);
            rgd.AddForce(force);
            rgd.AddTorque(Random.rotation.eulerAngles * kickPower);
        }
    }
	void OnTriggerEnter(Collider other){
		// Any collider that enters this trigger, of any tag, is made solid again.
		other.isTrigger = false;
	}
    void OnCollisionEnter(Collision collision)
    {
        // Uses the root's tag, so a hit on any child collider of an Enemy counts.
        if (collision.transform.root.tag == "Enemy")
        {
            OnHit(collision);
        }
    }
    void OnCollisionExit(Collision collision)
    {
        if (collision.transform.root.tag == "Enemy")
        {
            // The Enemy's collider becomes a trigger again after contact ends; the trigger entry
            // above turns it back into a solid collider.
            collision.collider.isTrigger = true;
        }
    }
}
