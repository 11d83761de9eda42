using UnityEngine;

/// <summary>
/// The options panel, shown and hidden by its tween.
/// </summary>
public class Options : PanelBase
{
	public Options()
	{
	}

	protected override void Awake()
	{
		this._tween = base.GetComponent<UITweener>();
		base.Awake();
	}
}
