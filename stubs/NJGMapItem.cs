// Stand-in for the NJG minimap's map item: only the members the game calls.
using UnityEngine;

public class NJGMapItem : MonoBehaviour
{
	public int type;
}
