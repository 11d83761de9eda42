/*
 * Base panel that shows or hides itself with a tween. Showing activates the object and then plays
 * forward. Hiding plays in reverse and deactivates the object only once the tween has finished.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour
{
	protected bool isShow;

	protected UITweener _tween;

	public PanelBase()
	{
	}

	protected virtual void Awake()
	{
		this.isShow = false;
		EventDelegate item = new EventDelegate(this, "OnFinished");
		// _tween is used here, so it must be set before this base Awake runs.
		this._tween.onFinished.Add(item);
		base.gameObject.SetActive(this.isShow);
	}

	public virtual void ShowOrHide()
	{
		if (this.isShow)
		{
			this._tween.PlayReverse();
		}
		else
		{
			base.gameObject.SetActive(!this.isShow);
			this._tween.PlayForward();
		}
		this.isShow = !this.isShow;
	}

	private void OnFinished()
	{
		// isShow has already been flipped by ShowOrHide, so false here means the reverse play has
		// ended.
		if (!this.isShow)
		{
			base.gameObject.SetActive(false);
		}
	}
}
