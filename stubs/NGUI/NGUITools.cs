// Stand-in for the NGUI UI kit's helpers: only the members the game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Instantiates the prefab as a child of parent.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}
