// Stand-in for the NGUI UI kit's slider: only the members the game calls.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value;
}
