/*
 * Main menu. Awake starts the ad SDK, gives the weapon and level paths to the shared Data
 * singleton, shows the stored coin total and enables the gift collider. Each frame it scrolls a
 * material and passes Escape or Home to the SDK's exit. Gift and free-coin rewards come from
 * reward ads. Each button subscribes its own handler to the reward event; the handler unsubscribes
 * itself, adds coins to "Coin" in PlayerPrefs and refreshes the label.
 */
using System;
using UnityEngine;

public class StartHunt : MonoBehaviour
{
	private Data data;

	public Options _options;

	public string weaponPath;

	public string levelPath;

	public UILabel _coinsLbl;

	private CommonUIManager _commonUIManager;

	public GameObject flow;

	private int frames;

	private Renderer render;

	public Collider gift;

	public StartHunt()
	{
	}

	private void Awake()
	{
		RiseSdk.Instance.Init();
		data = (Singleton.getInstance("Data") as Data);
		data.weaponPath = this.weaponPath;
		data.levelPath = this.levelPath;
		render = flow.GetComponent<Renderer>();
		_commonUIManager = (Singleton.getInstance("CommonUIManager") as CommonUIManager);
		// Clears any message box left open, but only when the manager was found; GetCoin and the
		// reward handlers use it without this check.
		if (_commonUIManager != null)
		{
			_commonUIManager.ReMoveMessageBox();
		}
		_coinsLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
		// Gift defaults to 1, so the gift stays claimable until GetGiftCoin stores 0.
		if (PlayerPrefs.GetInt("Gift", 1) == 1)
		{
			gift.enabled = true;
		}
		else
		{
			gift.enabled = false;
		}
	}


    private void Start()
    {
        RiseSdk.Instance.ShowBanner("MB", "full");
        AudioManager.Instance.Play("MainBgm");
    }

    private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
		{
			RiseSdk.Instance.OnExit();
		}
		// frames runs from 0 to flowRate and then wraps, so _uvadd sweeps from 0 to 1 and
		// restarts. For example, a flowRate of 50 at frame 25 gives 0.5.
		if (this.frames > Global.flowRate)
		{
			this.frames = 0;
		}
		this.render.material.SetFloat("_uvadd", (float)this.frames / Global.flowRate);
		this.frames++;
	}

	public void OnStartClick()
	{
		Application.LoadLevel(Global.gunShop);
	}

	public void OnOptionClick()
	{
		this._options.ShowOrHide();
	}

	public void MoreGame()
	{
		RiseSdk.Instance.ShowMore();
	}

	public void GetCoin()
	{
		// The callback loads the gun shop on Replay and runs FreeCoin on a FreeCoin result.
		this._commonUIManager.ShowMessageBox(Global.GetCoinTitle, Global.GetCoinTip, MessageBox.Style.OnlyReplay, new MessageBox.messageBoxCallback(this.RecieveMessageBoxCallback));
	}

	public void OnGiftClick()
	{
		// Removing the handler before adding it keeps one subscription no matter how many clicks;
		// the coin ad's handler goes too, so an earlier ad without reward does not pay here.
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetFreeCoin);
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetGiftCoin);
		RiseSdkListener.GetRewardAdSuccessEvent += new Action<int>(this.GetGiftCoin);
		RiseSdk.Instance.ShowRewardAd();
	}

	private void GetGiftCoin(int rewardID)
	{
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetGiftCoin);
		// The gift pays 2000 once; storing Gift as 0 below keeps the collider disabled on later
		// Awakes.
		PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + 2000);
		this._coinsLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
		this.gift.enabled = false;
		this._commonUIManager.ShowMessageBox(Global.GiftTitle, Global.GiftTip, MessageBox.Style.OnlyOK, new MessageBox.messageBoxCallback(this.RecieveMessageBoxCallback));
		PlayerPrefs.SetInt("Gift", 0);
	}

	private void RecieveMessageBoxCallback(MessageBox.Result result)
	{
		// Results other than Replay and FreeCoin do nothing, which covers the OK box shown after
		// the gift.
		switch (result)
		{
		case MessageBox.Result.Replay:
			Application.LoadLevel(Global.gunShop);
			break;
		case MessageBox.Result.FreeCoin:
			this.FreeCoin();
			break;
		}
	}

	public void FreeCoin()
	{
		// Same remove-then-add pattern, with a separate handler so this ad pays 200 rather than
		// 2000; the gift's handler goes too.
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetGiftCoin);
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetFreeCoin);
		RiseSdkListener.GetRewardAdSuccessEvent += new Action<int>(this.GetFreeCoin);
		RiseSdk.Instance.ShowRewardAd();
	}

	private void GetFreeCoin(int rewardID)
	{
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetFreeCoin);
		// Each rewarded ad pays 200, with no limit on how often.
		PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + 200);
		this._coinsLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
	}

	// An ad still without reward when the menu goes calls nothing on it later.
	private void OnDestroy()
	{
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetGiftCoin);
		RiseSdkListener.GetRewardAdSuccessEvent -= new Action<int>(this.GetFreeCoin);
	}
}
