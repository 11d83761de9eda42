/*
 * Revive panel. Each showing counts one revive, shows a single reason and prices a paid revive by
 * game mode. Paying coins and finishing a reward ad both set Global.isContinue and call
 * FreeRevive. Cancel hides the panel and ends the game unless a revive was already granted.
 */
using System;
using UnityEngine;

public class ShowFreeRevive : MonoBehaviour
{
	public GameObject _timeout;

	public GameObject _dead;

	public GameObject _populacedead;

	public GameObject _btn_FreeView;

	public GameObject _btn_Cancle;

	public GameObject _btn_GoOn;

	public GameObject SharePanel;

	public UISlider _timeSlider;

	public UILabel _costLbl;

	private CommonUIManager commonUIManager;

	/// <summary>
	/// Price set by GetCostbyMode during OnEnable and charged by Cost; it carries over between
	/// showings.
	/// </summary>
	private int cost;

	/// <summary>
	/// Set once an ad rewards and never reset here, so the free button stays hidden on every later
	/// showing.
	/// </summary>
	private bool IsFreeRevived;

	public ShowFreeRevive()
	{
	}

	private void Awake()
	{
		this.IsFreeRevived = false;
		UIEventListener.Get(this._btn_FreeView).onClick = new UIEventListener.VoidDelegate(this.Show);
		UIEventListener.Get(this._btn_GoOn).onClick = new UIEventListener.VoidDelegate(this.Cost);
		UIEventListener.Get(this._btn_Cancle).onClick = new UIEventListener.VoidDelegate(this.Cancel);
		this.commonUIManager = (Singleton.getInstance("CommonUIManager") as CommonUIManager);
	}

	private void OnEnable()
	{
		// The count goes up before the price below is computed, so even the first showing adds 500
		// per counted revive.
		GameManager.instance.ReviveCount++;
		// Only one reason is shown: HP at or below zero comes before a set person, and a set
		// person comes before the timeout.
		if (GameManager.instance.curHP <= 0)
		{
			this._dead.SetActive(true);
		}
		else if (GameManager.instance.person != null)
		{
			this._populacedead.SetActive(true);
		}
		else
		{
			this._timeout.SetActive(true);
		}
		if (this.IsFreeRevived)
		{
			this._btn_FreeView.SetActive(false);
		}
		this._costLbl.text = this.GetCostbyMode().ToString();
		this._timeSlider.value = 1f;
	}

	/// <summary>
	/// All reasons are cleared so that the next showing displays only one, and an ad that gave no
	/// reward leaves no handler behind.
	/// </summary>
	private void OnDisable()
	{
		this._timeout.SetActive(false);
		this._dead.SetActive(false);
		this._populacedead.SetActive(false);
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetFreeCoin);
	}

	private void Cost(GameObject go)
	{
		// The amount charged is the cost computed at the last OnEnable. If the coins run short, a
		// message box appears and the panel stays open.
		if (GameManager.instance.CostCoin(this.cost))
		{
			Global.isContinue = true;
			GameManager.instance.FreeRevive();
		}
		else
		{
			this.commonUIManager.ShowMessageBox("Tip", "You Have No Enough Coins", MessageBox.Style.OnlyOK, new MessageBox.messageBoxCallback(this.messageBoxCallback));
		}
	}

	private void messageBoxCallback(MessageBox.Result result)
	{
	}

	public void Show(GameObject go)
	{
		// Removing before adding keeps a single subscription however often the button is clicked.
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetFreeCoin);
		RiseSdkListener.GetRewardAdSuccessEvent += new Action<int>(this.GetFreeCoin);
		RiseSdk.Instance.ShowRewardAd();
	}

	private void GetFreeCoin(int rewardID)
	{
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetFreeCoin);
		// Set only once the ad has rewarded, as Cost does once paid; Cancel after an ad without
		// reward still ends the game.
		Global.isContinue = true;
		this.IsFreeRevived = true;
		GameManager.instance.FreeRevive();
	}

	public void Cancel(GameObject go)
	{
		base.gameObject.SetActive(false);
		// isContinue is set by either kind of revive, which skips GameOver here.
		if (!Global.isContinue)
		{
			GameManager.instance.GameOver();
			Time.timeScale = 1f;
		}
	}

	public int GetCostbyMode()
	{
		switch (Global.CurrentMode)
		{
		case GameManager.GameMode.Level:
			// For example, level index 3 with ReviveCount 2 costs 3*100 + 2*500 = 1300, while
			// Challenge or Survival at the same count cost 1000 + 1000 = 2000. Any other mode
			// returns the previous cost unchanged.
			this.cost = Global.CurLevel.index * 100 + GameManager.instance.ReviveCount * 500;
			break;
		case GameManager.GameMode.Challenge:
			this.cost = 1000 + GameManager.instance.ReviveCount * 500;
			break;
		case GameManager.GameMode.Survival:
			this.cost = 1000 + GameManager.instance.ReviveCount * 500;
			break;
		}
		return this.cost;
	}
}
