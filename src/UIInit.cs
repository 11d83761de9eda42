/*
 * In-game HUD. Start lays out the mission rows for the current mode once. Update then refreshes
 * time, score and the count labels every frame from GameManager. The zoom slider turns the touch
 * pad off while pressed and is mapped to a zoom level by SetValue. Timed hurt and enemy-arrival
 * overlays and the coin label are handled here too.
 */
using System.Collections;
using UnityEngine;

public class UIInit : MonoBehaviour
{
	public UILabel txt_Time;

	public UILabel txt_Score;

	public Transform EnemyTransform;

	public Transform CarTransform;

	public Transform ScoreTransform;

	public UILabel EnemyNumLabel;

	public UILabel CarNumLabel;

	public UILabel ScoreNumLabel;

	public UILabel GoldNumLabel;

	public GameObject HurtEffect;

	public UISlider zoomSlider;

	public UILabel zoomLbl;

	public ETCTouchPad touchPad;

	private int[] targets;

	private int[] huntered;

	/// <summary>
	/// In Level mode these suffixes hold "/target" for the rows shown. Challenge and Survival set
	/// them empty, so those labels show plain counts. A suffix left null adds nothing when
	/// concatenated.
	/// </summary>
	private string EnemyNumSuffix;

	private string CarNumSuffix;

	private string ScoreNumSuffix;

	public GameObject _enemycome;

	public UIInit()
	{
	}

	private void Start()
	{
		this.SetUI();
		UIEventListener.Get(this.zoomSlider.gameObject).onPress = new UIEventListener.BoolDelegate(this.OnPress);
	}

	private void OnPress(GameObject go, bool state)
	{
		// The touch pad is inactive only while the slider is held down.
		if (state)
		{
			this.touchPad.activated = false;
		}
		else
		{
			this.touchPad.activated = true;
		}
	}

	private void Update()
	{
		// Passing true shows hours once 60 minutes have passed, instead of an empty string.
		this.txt_Time.text = TimeUtil.FormatSecondToString((int)GameManager.instance._CurTime, true);
		this.txt_Score.text = GameManager.instance._CurScore.ToString();
		this.EnemyNumLabel.text = GameManager.instance.KillEnemyNum + this.EnemyNumSuffix;
		this.CarNumLabel.text = GameManager.instance.DestroyCarsNum + this.CarNumSuffix;
		this.ScoreNumLabel.text = GameManager.instance._CurScore + this.ScoreNumSuffix;
	}

	private void SetUI()
	{
		switch (Global.CurrentMode)
		{
		case GameManager.GameMode.Level:
		{
			// rows counts the rows shown. Each shown row sits 70 units below the previous one, so
			// hidden rows leave no gap. For example, with no enemy target the car row is at 0 and
			// the score row at -70.
			int rows = 0;
			if (GameManager.instance.LevelDatas.Missions[GameManager.instance.curLevel].KillEnemy > 0)
			{
				this.EnemyTransform.localPosition = -70 * rows * Vector3.up;
				rows++;
				this.EnemyNumSuffix = "/" + GameManager.instance.LevelDatas.Missions[GameManager.instance.curLevel].KillEnemy;
			}
			else
			{
				this.EnemyTransform.gameObject.SetActive(false);
			}
			if (GameManager.instance.LevelDatas.Missions[GameManager.instance.curLevel].ShootCar > 0)
			{
				this.CarTransform.localPosition = -70 * rows * Vector3.up;
				rows++;
				this.CarNumSuffix = "/" + GameManager.instance.LevelDatas.Missions[GameManager.instance.curLevel].ShootCar;
			}
			else
			{
				this.CarTransform.gameObject.SetActive(false);
			}
			if (GameManager.instance.LevelDatas.Missions[GameManager.instance.curLevel].GetScore > 0)
			{
				this.ScoreTransform.localPosition = -70 * rows * Vector3.up;
				rows++;
				this.ScoreNumSuffix = "/" + GameManager.instance.LevelDatas.Missions[GameManager.instance.curLevel].GetScore;
			}
			else
			{
				this.ScoreTransform.gameObject.SetActive(false);
			}
			break;
		}
		case GameManager.GameMode.Challenge:
			this.InitSAndC();
			break;
		case GameManager.GameMode.Survival:
			// Survival hides the whole parent of the time label.
			this.txt_Time.GetComponent<Transform>().parent.gameObject.SetActive(false);
			this.InitSAndC();
			break;
		}
		this.GoldNumLabel.text = PlayerPrefs.GetInt("Coin", 0).ToString();
		this.HurtEffect.SetActive(false);
	}

	/// <summary>
	/// Challenge and Survival show all three rows in the order enemy, score, car, at 0, -70 and
	/// -140, and clear the suffixes.
	/// </summary>
	private void InitSAndC()
	{
		int rows = 0;
		this.EnemyNumSuffix = (this.CarNumSuffix = (this.ScoreNumSuffix = string.Empty));
		this.EnemyTransform.localPosition = -70 * rows * Vector3.up;
		rows++;
		this.ScoreTransform.localPosition = -70 * rows * Vector3.up;
		rows++;
		this.CarTransform.localPosition = -70 * rows * Vector3.up;
	}

	public void GetHurt()
	{
		this.HurtEffect.SetActive(true);
		// HideEffect hides HurtEffect again 2 seconds after this call.
		base.StartCoroutine(this.HideEffect(2f));
	}

	private IEnumerator HideEffect(float time)
	{
		yield return new WaitForSeconds(time);
		this.HurtEffect.SetActive(false);
		yield break;
	}

	public float SetValue()
	{
		// Maps the slider's 0..1 range linearly onto 1..zoom; for example, zoom 8 at value 0.5
		// gives 4.5, shown as "4x". The check below caps the value at zoom when its integer part
		// exceeds it.
		float curZoom = this.zoomSlider.value * (Global.CurWeapon.zoom - 1) + 1f;
		if ((int)curZoom > Global.CurWeapon.zoom)
		{
			curZoom = Global.CurWeapon.zoom;
		}
		GameManager.instance.curZoom = curZoom;
		this.zoomLbl.text = ((int)curZoom).ToString() + "x";
		return curZoom;
	}

	public void EnemyCome()
	{
		this._enemycome.SetActive(true);
		// Invoke calls EnemyHider by name after 2 seconds.
		base.Invoke("EnemyHider", 2f);
	}

	public void EnemyHider()
	{
		this._enemycome.SetActive(false);
	}

	public void UpdateTotalCoin()
	{
		this.GoldNumLabel.text = PlayerPrefs.GetInt("Coin", 0).ToString();
	}
}
