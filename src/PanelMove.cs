/*
 * While no drag is active, this restores normal time scale and eases the chapter panel each frame
 * toward the slot of the current chapter.
 */
using UnityEngine;

public class PanelMove : Move
{
	public PanelMove()
	{
	}

	private void Update()
	{
		if (!Move.isOnDrag)
		{
			Time.timeScale = 1f;
			// For example, chapter 3 targets x = -2 * ChapterOffset; each frame covers about 8 *
			// deltaTime of the remaining gap.
			base.chapterController.ChapterPanel.transform.localPosition = Vector3.Lerp(base.chapterController.ChapterPanel.transform.localPosition, new Vector3(-(Global.ChapterCurrentIndex - 1) * Global.ChapterOffset, 0f, 0f), Time.deltaTime * 8f);
		}
	}
}
