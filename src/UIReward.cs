/*
 * Animates a burst of reward icons flying from a start point to a target. Generate starts a
 * coroutine that spawns a clamped number of icons, one per 0.05 s, reusing pooled icons before
 * cloning the template. Each icon lerps to the target over 0.5 s and then returns itself through
 * Recycle. Recycle pools the icon and hides the window once the outstanding count reaches zero.
 * Only the first icon of a burst carries the callback that starts the main menu's score increase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIReward : UIBaseWindow
{
	public GameObject rewardTemplate;
	private RIPool rpool = new RIPool ();
	private int cnt;
	private  int _maxDepth = 0;
	/// <summary>
	/// The getter post-increments, so after ShowWindow resets the field to 1, successive icons get
	/// depths 1, 2, 3 and later icons stack above earlier ones.
	/// </summary>
	private int MaxDepth
	{
		get
		{
			return _maxDepth++;			
		}
	}

	//激活窗口
	public override void ShowWindow()
	{
		base.ShowWindow();
		_maxDepth = 1;
		cnt = 0;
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
	}


	public void Generate(Vector3 originPos, Vector3 targetPos, int number,int tarNum, int type)
	{
		StartCoroutine("GenerateReward", new object[] {originPos, targetPos, number,tarNum,type});
	}
	IEnumerator GenerateReward(object[] param)
	{
		Vector3 originPos = (Vector3)param[0];
		Vector3 targetPos = (Vector3)param[1];
		int value = (int)param[2];
		// A reward value of 3 still spawns 5 icons, and 40 spawns 15.
		int number = Mathf.Clamp(value, 5, 15);
		int type = (int)param[4];
		int targetNum = (int)param[3];
		float time = 0;
		// For 15 icons this is 0.05 * 14 = 0.7 s, the spawn spread, which is passed to the score
		// increase as its duration.
		float duration = 0.05f * (number - 1);
		bool isFirst = true;
		string spName =   type == 1? "xing":"jingyan";
		// Counted up front so that Recycle, which decrements once per landed icon, reaches zero
		// only after every icon of all overlapping bursts has arrived.
		cnt += number;
		while (number > 0)
		{
			// At most one icon spawns per frame, and the first appears only once the accumulated
			// frame time reaches 0.05 s.
			if (time >= 0.05f)
			{
				time = 0;
				GameObject nRitem = rpool.Pop();
				if (nRitem == null)
				{
					nRitem = NGUITools.AddChild(this.gameObject, rewardTemplate);
				}
				UISprite sprite = nRitem.GetComponent<UISprite>();
				sprite.spriteName = spName;
				sprite.alpha = 1;
				sprite.depth = MaxDepth;
				if(isFirst)
				{
					nRitem.GetComponent<RewardItem>().Init(originPos, targetPos, delegate() {
						UIManager.GetInstance().GetGameWindowScript<UIMainMenu>(WindowID.WindowID_MainMenu).StartIncreaseScore(duration, targetNum);
					});
					isFirst = false;
				}else{
					nRitem.GetComponent<RewardItem>().Init(originPos, targetPos, null);
				}

				number--;
			}

			time += Time.deltaTime;
			yield return 0;
		}


	}

	public void Recycle(GameObject go)
	{
		rpool.Push(go);
		cnt--;
		if(cnt == 0)
		{
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Reward);
		}
	}

	/// <summary>
	/// Holds inactive icons: Pop reactivates one or returns null when empty, and Push deactivates
	/// an icon before storing it.
	/// </summary>
	class RIPool
	{
		private Stack<GameObject> pool = new Stack<GameObject>();
		public GameObject Pop()
		{
			if (pool.Count > 0)
			{
				GameObject go = pool.Pop();
				go.SetActive(true);
				return go;
			}
			return null;
		}
		public void Push(GameObject go)
		{
			go.SetActive(false);
			pool.Push(go);
		}
	}

	//奖励图标：从起点飞向终点，第一个到达的执行回调，到达后回收到奖励窗口
	public class RewardItem : MonoBehaviour
	{
		private Vector3 origin, target;
		private System.Action onArrive;
		private float time;
		private float flyTime = 0.5f;

		public void Init(Vector3 originPos, Vector3 targetPos, System.Action onFirst)
		{
			origin = originPos;
			target = targetPos;
			onArrive = onFirst;
			time = 0;
			transform.localPosition = origin;
			enabled = true;
		}

		void Update()
		{
			time += Time.deltaTime;
			// Lerp clamps t to 1, so the final frame lands exactly on target even when time
			// overshoots flyTime.
			transform.localPosition = Vector3.Lerp(origin, target, time / flyTime);
			if (time >= flyTime)
			{
				// Disabling stops Update so the icon is recycled only once; Init re-enables it on
				// reuse.
				enabled = false;
				if (onArrive != null)
					onArrive();
				UIManager.GetInstance().GetGameWindowScript<UIReward>(WindowID.WindowID_Reward).Recycle(gameObject);
			}
		}
	}
}
