/*
 * Wraps a Java Facebook class through Unity's Android bridge as a lazily created singleton. The
 * constructor enables the RiseSdkListener instance, resolves the Java class and passes it the
 * current Unity activity through onCreate. Each public method then forwards its arguments to the
 * static Java method of the same name. If any setup step throws, the Java handle is cleared, so
 * every later call silently does nothing.
 */
using UnityEngine;
using System;

public sealed class FacebookHelper
{
	AndroidJavaClass _helper;
	
	/// <summary>
	/// Private, so instances come only from Instance, and onCreate runs once here before any
	/// forwarding call can reach the Java side.
	/// </summary>
	FacebookHelper()
	{
		try
		{
			RiseSdkListener.Instance.enabled = true;
			_helper = new AndroidJavaClass("com.ivysdk.fb.Facebook4Unity");
			Debug.Log("FacebookHelper : " + _helper);
			if(_helper != null)
			{
				// Both Java references are disposed as soon as onCreate returns; only the class
				// handle in _helper is kept.
				using(AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using(AndroidJavaObject currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						_helper.CallStatic("onCreate", currentActivity);
					}
				}
			}
		}
		catch(Exception e)
		{
			Debug.LogWarning(e.StackTrace);
			_helper = null;
		}
	}
	
	static FacebookHelper _instance = null;
	/// <summary>
	/// Creates the helper on first access; later reads return the same object.
	/// </summary>
	public static FacebookHelper Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new FacebookHelper();
			}
			return _instance;
		}
	}
	
	public void login()
	{
		if(_helper != null)
		{
			_helper.CallStatic("login");
		}
	}
	
	public void share()
	{
		if(_helper != null)
		{
			_helper.CallStatic("share");
		}
	}

	public void share(string title, string msg, string url, string imgUrl)
	{
		if(_helper != null)
		{
			_helper.CallStatic("share", title, msg, url, imgUrl);
		}
	}
	
	public void send()
	{
		if(_helper != null)
		{
			_helper.CallStatic("send");
		}
	}
	
	public void send(string title, string msg, string url, string imgUrl)
	{
		if(_helper != null)
		{
			_helper.CallStatic("send", title, msg, url, imgUrl);
		}
	}
	
	public void invite()
	{
		if(_helper != null)
		{
			_helper.CallStatic("invite");
		}
	}
	
	public void invite(string applinkUrl, string previewImageUrl)
	{
		if(_helper != null)
		{
			_helper.CallStatic("invite", applinkUrl, previewImageUrl);
		}
	}
	
	public void challenge()
	{
		if(_helper != null)
		{
			_helper.CallStatic("challenge");
		}
	}
	
	public void challenge(string title, string msg)
	{
		if(_helper != null)
		{
			_helper.CallStatic("challenge", title, msg);
		}
	}
	
	public void logEvent(string eventName)
	{
		if(_helper != null)
		{
			_helper.CallStatic("logEvent", eventName);
		}
	}
	
	public void logEvent(string eventName, double value)
	{
		if(_helper != null)
		{
			_helper.CallStatic("logEvent", eventName, value);
		}
	}
	
	public void logPurchase(double value)
	{
		if(_helper != null)
		{
			_helper.CallStatic("logPurchase", value);
		}
	}
	
	public void logPurchase(double value, string currencyCode)
	{
		if(_helper != null)
		{
			_helper.CallStatic("logPurchase", value, currencyCode);
		}
	}
}
