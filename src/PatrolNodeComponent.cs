/*
 * A component with no fields or behavior; it adds nothing but its presence on the object.
 */
using UnityEngine;

public class PatrolNodeComponent : MonoBehaviour
{
	public PatrolNodeComponent()
	{
	}
}
