using UnityEngine;

/// <summary>
/// Shared UI kept across scenes: the message box, one at a time.
/// </summary>
public class CommonUIManager : MonoBehaviour
{
	private MessageBox messageBox;

	public CommonUIManager()
	{
	}

	public void ShowMessageBox(string title, string tip, MessageBox.Style style, MessageBox.messageBoxCallback callback)
	{
		this.ReMoveMessageBox();
		// Built under this kept object, so an open box outlives a scene load.
		GameObject go = new GameObject("MessageBox");
		go.transform.parent = base.transform;
		this.messageBox = go.AddComponent<MessageBox>();
		this.messageBox.Show(title, tip, style, callback);
	}

	public void ReMoveMessageBox()
	{
		if (this.messageBox != null)
		{
			Object.Destroy(this.messageBox.gameObject);
		}
	}
}
