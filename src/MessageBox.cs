using System;
using UnityEngine;

/// <summary>
/// A dialog with a title, a tip and its buttons. A press on a button reports the button's Result and
/// closes the dialog.
/// </summary>
public class MessageBox : MonoBehaviour
{
	public enum Style
	{
		OnlyOK,
		OnlyReplay
	}

	public enum Result
	{
		OK,
		Replay,
		FreeCoin
	}

	public delegate void messageBoxCallback(MessageBox.Result result);

	public UILabel title;

	public UILabel tip;

	private MessageBox.messageBoxCallback callback;

	public MessageBox()
	{
	}

	/// <summary>
	/// OnlyOK gives an OK button; OnlyReplay gives Replay and FreeCoin (watch an ad).
	/// </summary>
	public void Show(string title, string tip, MessageBox.Style style, MessageBox.messageBoxCallback callback)
	{
		this.title = this.AddChild("Title").AddComponent<UILabel>();
		this.title.text = title;
		this.tip = this.AddChild("Tip").AddComponent<UILabel>();
		this.tip.text = tip;
		this.callback = callback;
		if (style == MessageBox.Style.OnlyOK)
		{
			this.AddButton(MessageBox.Result.OK);
		}
		else
		{
			this.AddButton(MessageBox.Result.Replay);
			this.AddButton(MessageBox.Result.FreeCoin);
		}
	}

	private GameObject AddChild(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = base.transform;
		return go;
	}

	/// <summary>
	/// The button is named after the Result it reports.
	/// </summary>
	private void AddButton(MessageBox.Result result)
	{
		UIEventListener.Get(this.AddChild(result.ToString())).onClick = new UIEventListener.VoidDelegate(this.OnButtonClick);
	}

	private void OnButtonClick(GameObject go)
	{
		UnityEngine.Object.Destroy(base.gameObject);
		this.callback((MessageBox.Result)Enum.Parse(typeof(MessageBox.Result), go.name));
	}
}
