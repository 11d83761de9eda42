/*
 * Fills in the end-of-round panel each time it becomes active. It shows Home or Next depending on
 * the level index, then shows the win or lose parts. On a win it credits the round's coins to the
 * stored "Coin" total. Outside Level mode the panel always counts as a win. The coins come from
 * SetUI, which adds the headshot bonus to the mission reward from GetCoinsByLevel.
 */
using UnityEngine;

public class OverPanelInit : MonoBehaviour
{
	public UILabel _missionBonus;

	public UILabel _headshotBonus;

	public UILabel _totalCoin;

	public UILabel _coins;

	public GameObject _successful;

	public GameObject _success;

	public GameObject _fail;

	public GameObject Home;

	public GameObject Next;

	public OverPanelInit()
	{
	}

	private void OnEnable()
	{
		// From level index 20 on, only Home is offered and Next stays hidden.
		if (Global.CurLevel.index >= 20)
		{
			Home.SetActive(true);
			Next.SetActive(false);
		}
		else
		{
			Home.SetActive(false);
			Next.SetActive(true);
		}
		if (Global.CurrentMode != GameManager.GameMode.Level)
		{
			_successful.SetActive(true);
			_fail.SetActive(false);
			_success.SetActive(false);
			SetUI();
		}
		else
		{
			_successful.SetActive(GameManager.instance.nextLevel);
			_fail.SetActive(GameManager.instance.gameOver);
			if (!GameManager.instance.nextLevel)
			{
				// A loss adds no coins; the label only shows the stored total.
				_coins.text = PlayerPrefs.GetInt("Coin", 0).ToString();
				AudioManager.Instance.Play("Sound_Lose");
			}
			else
			{
				SetUI();
				AudioManager.Instance.Play("Sound_Win");
			}
		}
	}

	private void SetUI()
	{
		int headshotBonus = GameManager.instance.headShotNum * Global.HeadshotScore;
		int coinsByLevel = this.GetCoinsByLevel(headshotBonus);
		this._missionBonus.text = coinsByLevel.ToString();
		this._headshotBonus.text = headshotBonus.ToString();
		this._totalCoin.text = (headshotBonus + coinsByLevel).ToString();
		// The sum is added each time SetUI runs, which is once per enabling on a win. For example,
		// 3 headshots at a HeadshotScore of 50 plus a mission reward of 200 adds 350.
		PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + (headshotBonus + coinsByLevel));
		this._coins.text = PlayerPrefs.GetInt("Coin", 0).ToString();
	}

	private int GetCoinsByLevel(int headshotBonus)
	{
		int result;
		// Challenge and Survival pay FirstPassageReward plus PassageReward for each kill; for
		// example, 100 + 10 * 7 = 170. Any other state gives 0.
		switch (Global.CurLevel.state)
		{
		case Level.State.UnLock:
			result = Global.CurLevel.FirstPassageReward;
			break;
		case Level.State.Complete:
			result = Global.CurLevel.PassageReward;
			break;
		case Level.State.Challenge:
			result = Global.CurLevel.FirstPassageReward + Global.CurLevel.PassageReward * GameManager.instance.KillEnemyNum;
			break;
		case Level.State.Survival:
			result = Global.CurLevel.FirstPassageReward + Global.CurLevel.PassageReward * GameManager.instance.KillEnemyNum;
			break;
		default:
			result = 0;
			break;
		}
		return result;
	}
}
