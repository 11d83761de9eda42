using System.Collections;
using UnityEngine;

/// <summary>
/// The level session: player HP, counters, pause, revive, win and game over.
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum GameMode
	{
		Level,
		Challenge,
		Survival
	}

	public static GameManager instance;

	public UIInit GamePlane;

	public GameObject player;

	public GameObject FPSCamera;

	public Camera UICamera;

	public GameObject enemyHpSliderParent;

	public GameObject RevivePanel;

	public GameObject OverPanel;

	public LevelData LevelDatas;

	public int curLevel;

	public float _CurTime;

	public int _CurScore;

	public int headShotNum;

	public int KillEnemyNum;

	public int DestroyCarsNum;

	public int ReviveCount;

	public int maxHP = 100;

	public int curHP;

	public float curZoom = 1f;

	public bool nextLevel;

	public bool gameOver;

	public bool IsGamePause;

	public States.Person person;

	public Vector3 localCameraPositionTemp;

	public GameManager()
	{
	}

	public int HeroHP
	{
		get
		{
			return this.curHP;
		}
	}

	private void Awake()
	{
		GameManager.instance = this;
		this.curHP = this.maxHP;
		// FPSCamera must be assigned before waking. Its local position is the rest point Shake
		// returns to.
		this.localCameraPositionTemp = this.FPSCamera.transform.localPosition;
	}

	private void Update()
	{
		if (!this.IsGamePause)
		{
			this._CurTime += Time.deltaTime;
		}
		if (Global.isShake)
		{
			// The flag is cleared before starting, so one request gives one shake.
			Global.isShake = false;
			base.StartCoroutine(this.Shake());
		}
	}

	/// <summary>
	/// Lifts the camera by 0.1 and brings it back over 0.2 s.
	/// </summary>
	private IEnumerator Shake()
	{
		for (float t = 0f; t < 0.2f; t += Time.deltaTime)
		{
			// The lift peaks at 0.1 when t = 0.1 and is 0.05 at t = 0.05 or 0.15.
			this.FPSCamera.transform.localPosition = this.localCameraPositionTemp + Vector3.up * (0.1f - Mathf.Abs(t - 0.1f));
			yield return null;
		}
		// The last step rarely lands at t = 0.2 exactly, so the position is restored outright.
		this.FPSCamera.transform.localPosition = this.localCameraPositionTemp;
	}

	public void HurtPlayer(int damage)
	{
		this.curHP -= damage;
		this.GamePlane.GetHurt();
		// Any damage taking HP to 0 or below opens the revive offer.
		if (this.curHP <= 0)
		{
			this.ShowFree();
		}
	}

	/// <summary>
	/// The score itself is added by the caller before this runs.
	/// </summary>
	public void KillEnemy(int score)
	{
		this.KillEnemyNum++;
		if (Global.CurrentMode == GameManager.GameMode.Level)
		{
			// curLevel must index Missions; a value out of range throws.
			Mission mission = this.LevelDatas.Missions[this.curLevel];
			if (this.KillEnemyNum >= mission.KillEnemy && this.DestroyCarsNum >= mission.ShootCar && this._CurScore >= mission.GetScore)
			{
				this.nextLevel = true;
				this.BroadCast(States.EventType.GameWin);
				this.OverPanel.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Once the level is won or over, no revive is offered.
	/// </summary>
	public void ShowFree()
	{
		if (this.nextLevel || this.gameOver)
		{
			return;
		}
		this.IsGamePause = true;
		// Scaled time stops until FreeRevive sets the scale back to 1.
		Time.timeScale = 0f;
		Global.isContinue = false;
		this.RevivePanel.SetActive(true);
	}

	public void FreeRevive()
	{
		this.curHP = this.maxHP;
		this.person = null;
		this.RevivePanel.SetActive(false);
		this.IsGamePause = false;
		Time.timeScale = 1f;
		if (Assets.Scripts.FPS.NpcContainer.Instance != null)
		{
			Assets.Scripts.FPS.NpcContainer.Instance.ResetNpcs();
		}
	}

	public void GameOver()
	{
		this.gameOver = true;
		this.BroadCast(States.EventType.GameOver);
		this.OverPanel.SetActive(true);
	}

	public bool CostCoin(int cost)
	{
		int coin = PlayerPrefs.GetInt("Coin", 0);
		// When coins are short, nothing is spent; with exactly the cost left, the spend succeeds
		// and leaves 0.
		if (coin < cost)
		{
			return false;
		}
		PlayerPrefs.SetInt("Coin", coin - cost);
		this.GamePlane.UpdateTotalCoin();
		return true;
	}

	private void BroadCast(States.EventType msg)
	{
		// The NPC scene has no AIContainer.
		if (States.AIContainer.Instance != null)
		{
			States.StateEvent evt = new States.StateEvent();
			evt.msg = msg;
			States.AIContainer.Instance.BroadCastToEnemies(evt);
		}
	}
}
