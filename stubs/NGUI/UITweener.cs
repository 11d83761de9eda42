// Stand-in for the NGUI UI kit's tween base: only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public float duration = 1f;

	private bool _playing;

	private float _elapsed;

	public void PlayForward()
	{
		this.Play();
	}

	public void PlayReverse()
	{
		this.Play();
	}

	// The run only starts here; it ends in a later Update.
	private void Play()
	{
		this._playing = true;
		this._elapsed = 0f;
	}

	private void Update()
	{
		if (!this._playing)
		{
			return;
		}
		this._elapsed += Time.deltaTime;
		if (this._elapsed >= this.duration)
		{
			this._playing = false;
			foreach (EventDelegate item in this.onFinished)
			{
				item.Execute();
			}
		}
	}
}
