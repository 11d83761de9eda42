// Stand-in for the NGUI UI kit's label: only the members the game calls.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}
