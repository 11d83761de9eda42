/*
 * Fills in the level tip on enabling: the level name, its content and its targets. The enemy icon
 * shows "X n" only when the level has an enemy target. Challenge and Survival also show a one-line
 * goal.
 */
using UnityEngine;

public class TipInit : MonoBehaviour
{
	public Transform EnemyIcon;

	public Transform CarIcon;

	public Transform Score;

	public UILabel _levelNameLbl;

	public UILabel _levelContentLbl;

	public UILabel _levelScoreLbl;

	public UILabel _levelDescribe;

	public TipInit()
	{
	}

	private void OnEnable()
	{
		this._levelNameLbl.text = "Level " + Global.CurLevel.index;
		this._levelContentLbl.text = Global.CurLevel.content;
		this.SetLevelTarget();
	}

	private void SetLevelTarget()
	{
		this.LevelModeTarget();
		// Level mode leaves _levelDescribe as it is; only the other two modes activate and fill
		// it.
		switch (Global.CurrentMode)
		{
		case GameManager.GameMode.Challenge:
			this._levelDescribe.gameObject.SetActive(true);
			this._levelDescribe.text = "As far as possible to kill more dinosaurs!";
			break;
		case GameManager.GameMode.Survival:
			this._levelDescribe.gameObject.SetActive(true);
			this._levelDescribe.text = "As far as possible to live!";
			break;
		}
	}

	private void LevelModeTarget()
	{
		if (Global.CurLevel.targetEnemy > 0)
		{
			this.EnemyIcon.gameObject.SetActive(true);
			// Needs a child named "Num" with a UILabel under the icon.
			this.EnemyIcon.Find("Num").GetComponent<UILabel>().text = "X " + Global.CurLevel.targetEnemy.ToString();
		}
		else
		{
			this.EnemyIcon.gameObject.SetActive(false);
		}
	}
}
