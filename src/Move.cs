using UnityEngine;

/// <summary>
/// Drags the chapter panel with the finger and, on release, picks the chapter it stands nearest.
/// </summary>
public class Move : MonoBehaviour
{
	public static bool isOnDrag;

	public ChapterController chapterController;

	public Move()
	{
	}

	private void OnDrag(Vector2 delta)
	{
		Move.isOnDrag = true;
		this.chapterController.ChapterPanel.transform.localPosition += new Vector3(delta.x, 0f, 0f);
	}

	private void OnDragEnd()
	{
		Move.isOnDrag = false;
		// Chapter i stands at x = -(i-1)*ChapterOffset; for example x = -1000 with offset 800 gives 2.
		Transform panel = this.chapterController.ChapterPanel.transform;
		int index = Mathf.RoundToInt(-panel.localPosition.x / Global.ChapterOffset) + 1;
		Global.ChapterCurrentIndex = Mathf.Clamp(index, 1, panel.childCount);
	}
}
