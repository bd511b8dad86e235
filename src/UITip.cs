/*
 * Shows short floating tips. UITip.Init creates one TipItem per distinct text from a template,
 * gives it a fresh depth pair and replays its alpha, position and scale tweens. When an item's
 * alpha tween finishes, the item is destroyed, its callback runs, and the window hides if no tips
 * remain. Disabling the window destroys every remaining item.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class TipItem : MonoBehaviour
{

	private TweenAlpha ta;
	private TweenPosition tp;
	private TweenScale ts;
	public void Show()
	{
		ta.ResetToBeginning();
		ta.PlayForward();
		tp.ResetToBeginning();
		tp.PlayForward();
		ts.ResetToBeginning();
		ts.PlayForward();
	}

	public void Init(int depth)
	{
		ta = GetComponent<TweenAlpha>();
		tp = GetComponent<TweenPosition>();
		ts = GetComponent<TweenScale>();
		GetComponentInChildren<UILabel>().depth = depth + 1;
		GetComponentInChildren<UISprite>().depth = depth;
	}
}
public class UITip : UIBaseWindow
{

	public GameObject tipTemplate;
	private int _maxDepth = 0;
	private Dictionary<string, TipItem> tips = new Dictionary<string, TipItem>();

	/// <summary>
	/// Each read reserves two depths and returns 0, 2, 4 and so on, so TipItem.Init can place the
	/// sprite at d and the label at d + 1 above it.
	/// </summary>
	private int MaxDepth
	{
		get
		{			
			_maxDepth += 2;
			return _maxDepth - 2;
		}
	}

	//激活窗口
	public override void ShowWindow()
	{
		base.ShowWindow();
		_maxDepth = 0;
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
		windowID = WindowID.WindowID_Tip;
		windowData.showMode = UIWindowShowMode.DoNothing;
		windowData.windowType = UIWindowType.Fixed;
	}

	public void Init(string text, System.Action callBack)
	{
		TipItem tItem;
		// Tips are keyed by text, so repeating a text that is still showing replays that item and
		// appends the new callback instead of creating a second item.
		if(!tips.TryGetValue(text, out tItem))
		{
			tItem = NGUITools.AddChild(this.gameObject, tipTemplate).GetComponent<TipItem>();
			GameUtility.FindDeepChild<UILabel>(tItem.gameObject, "Label").text = text;
			tItem.GetComponent<TweenAlpha>().SetOnFinished(delegate() {
				tips.Remove(text);
				Destroy(tItem.gameObject);
				if(tips.Count == 0)
				{
					UIManager.GetInstance().HideWindow(WindowID.WindowID_Tip);
				}
				if(callBack != null)
					callBack();
			});
			tItem.Init(MaxDepth);
			tips.Add(text, tItem);
		}
		else if(callBack != null)
		{
			tItem.GetComponent<TweenAlpha>().onFinished.Add(new EventDelegate(callBack.Invoke));
		}


		tItem.Show();

	}
	
	void OnDisable()
	{
		foreach (var item in tips.Values) {	
			Destroy(item.gameObject);
		}
		tips.Clear();
	}
}
