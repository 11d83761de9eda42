using UnityEngine;

/// <summary>
/// Paths the menu hands on to later scenes, kept through Singleton.
/// </summary>
public class Data : MonoBehaviour
{
	public string weaponPath;

	public string levelPath;
}
