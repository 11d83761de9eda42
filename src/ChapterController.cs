using UnityEngine;

/// <summary>
/// Holds the chapter panel, one chapter per child.
/// </summary>
public class ChapterController : MonoBehaviour
{
	public GameObject ChapterPanel;

	public ChapterController()
	{
	}
}
