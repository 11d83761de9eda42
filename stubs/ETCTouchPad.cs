// Stand-in for the Easy Touch Controls touch pad: only the members the game calls.
using UnityEngine;

public class ETCTouchPad : MonoBehaviour
{
	public bool activated = true;
}
