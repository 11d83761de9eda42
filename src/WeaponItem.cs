/*
 * Spins a weapon on display. A drag applies torque opposite to its horizontal motion and records
 * which way it went. When not dragging, the weapon turns steadily at 15 degrees per second, with
 * the sign taken from the last clear drag direction.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour
{
	public Rigidbody weapon;

	private Vector3 torque;

	private bool isDraging;

	private bool isRight;

	private Vector3 defaultRotationSpeed = new Vector3(0f, 15f, 0f);

	private Vector3 torqueBase = new Vector3(0f, 10f, 0f);

	public WeaponItem()
	{
	}

	private void Awake()
	{
		// Takes the Rigidbody from the first child, which must have one.
		weapon = base.transform.GetChild(0).GetComponent<Rigidbody>();
	}

	private void OnDragEnd()
	{
		isDraging = false;
	}

	private void OnDrag(Vector2 delta)
	{
		// Moves within ±0.5 leave the recorded direction unchanged.
		if (delta.x > 0.5f)
		{
			isRight = true;
		}
		else if (delta.x < -0.5f)
		{
			isRight = false;
		}
		// For example, a delta.x of 10 gives a torque y of -10 / 5 * 10 = -20.
		torque = new Vector3(0f, -delta.x / 5f * torqueBase.y, 0f);
		weapon.AddTorque(torque);
	}

	private void OnDragStart()
	{
		isDraging = true;
	}

	private void Update()
	{
		if (!isDraging)
		{
			if (isRight)
			{
				weapon.transform.Rotate(-defaultRotationSpeed * Time.deltaTime, Space.World);
			}
			else
			{
				weapon.transform.Rotate(defaultRotationSpeed * Time.deltaTime, Space.World);
			}
		}
	}
}
