/*
 * Shows a fixed dialog with a message and confirm and cancel buttons. Init fades the root in, sets
 * the label and rebinds both buttons. Each button runs the caller's callback, then fades out and
 * hides the window.
 */
using UnityEngine;

public class UIMsgBox : UIBaseWindow
{
	/// <summary>
	/// Set from Init's force argument; while true, later Init calls return at once, and only a
	/// button's fade-out completion clears it.
	/// </summary>
	private bool forceStay = false;
	public UIMsgBox()
	{
	}

	//激活窗口
	public override void ShowWindow()
	{
		base.ShowWindow();
	}

	//Awake后初始化窗口
	public override void InitWindowOnAwake()
	{
		InitWindowData();
		base.InitWindowOnAwake();
	}

	//初始化窗口数据
	public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.windowType = UIWindowType.Fixed;
		windowID = WindowID.WindowID_MsgBox;
	}

	public void Init(string text, System.Action confirmCb, System.Action cancelCb, bool force = false, bool canNotClose = false)
	{
		if (forceStay)
			return;
		forceStay = force;
		FadeInOutUtility.FadeIn(GameUtility.FindDeepChild(this.gameObject, "root").gameObject, null);
		GameUtility.FindDeepChild<UILabel>(this.gameObject, "src").text = text;
		// onClick is assigned, not added, so each Init replaces the previous handlers. With
		// canNotClose set, OK only runs confirmCb and the dialog stays open; cancel always closes.
		UIEventListener.Get(GameUtility.FindDeepChild(this.gameObject, "btnOK").gameObject).onClick = delegate(GameObject cb_go)
		{
			if (confirmCb != null)
				confirmCb();
			if (!canNotClose)
			{
				FadeInOutUtility.FadeOut(GameUtility.FindDeepChild(this.gameObject, "root").gameObject, delegate() {
					UIManager.GetInstance().HideWindow(WindowID.WindowID_MsgBox);
					forceStay = false;
				});
			}
		};
		UIEventListener.Get(GameUtility.FindDeepChild(this.gameObject, "btnCancel").gameObject).onClick = delegate(GameObject go)
		{
			if (cancelCb != null)
				cancelCb();
			FadeInOutUtility.FadeOut(GameUtility.FindDeepChild(this.gameObject, "root").gameObject, delegate() {
				UIManager.GetInstance().HideWindow(WindowID.WindowID_MsgBox);
				forceStay = false;
			});
		};

	}
}
