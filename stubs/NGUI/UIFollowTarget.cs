// Stand-in for the NGUI UI kit's follow-target script: only the fields the game sets.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera uiCamera;
	public Camera gameCamera;
}
