// Stand-in for the RiseSdk ad, payment and cloud SDK: calls are only logged, nothing is granted.
using UnityEngine;

public class RiseSdk
{
	private static RiseSdk _instance;

	public static RiseSdk Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new RiseSdk();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Makes sure the listener exists, so the device's messages have a receiver.
	/// </summary>
	public void Init()
	{
		Debug.Log("RiseSdk.Init");
		RiseSdkListener listener = RiseSdkListener.Instance;
	}

	public void OnStart()
	{
		Debug.Log("RiseSdk.OnStart");
	}

	public void OnPause()
	{
		Debug.Log("RiseSdk.OnPause");
	}

	public void OnResume()
	{
		Debug.Log("RiseSdk.OnResume");
	}

	public void OnStop()
	{
		Debug.Log("RiseSdk.OnStop");
	}

	public void OnDestroy()
	{
		Debug.Log("RiseSdk.OnDestroy");
	}

	public void ShowBanner(string tag, string pos)
	{
		Debug.Log("RiseSdk.ShowBanner " + tag + " " + pos);
	}

	public void ShowRewardAd()
	{
		Debug.Log("RiseSdk.ShowRewardAd");
	}

	public void ShowMore()
	{
		Debug.Log("RiseSdk.ShowMore");
	}

	public void OnExit()
	{
		Debug.Log("RiseSdk.OnExit");
	}
}
