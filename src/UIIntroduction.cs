/*
 * Shows a product's introduction pictures in a scrolling grid. FillContent restarts FillItem and
 * begins a stay_introduction analytics event keyed by product id, which the return button ends.
 * FillItem sets the background and title, clears the old pictures, then loads textures 1, 2, 3…
 * until one is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIIntroduction : UIBaseWindow {
	public GameObject intrTemplate;

	int curPid;

	GameObject none;
	GameObject btnReturn;
	UISprite title;
	UIGrid grid;
	UITexture bg;

	List<GameObject> intrList = new List<GameObject>();

	Dictionary<string,string> attributes = new Dictionary<string, string>();

	public override void InitWindowOnAwake ()
	{
		InitWindowData ();
		
		base.InitWindowOnAwake ();

		none = GameUtility.FindDeepChild(gameObject,"none").gameObject;
		btnReturn = GameUtility.FindDeepChild (gameObject, "btnReturn").gameObject;
		grid = GameUtility.FindDeepChild<UIGrid> (gameObject, "content/Scroll View/Grid");
		title = GameUtility.FindDeepChild<UISprite> (gameObject, "title");
		bg = GameUtility.FindDeepChild<UITexture> (gameObject, "bg");

		UIEventListener.Get (btnReturn).onClick = (go) => {
			UIManager.GetInstance ().ReturnWindow ();
			Umeng.Analytics.EventEndWithPrimarykey("stay_introduction",curPid.ToString());
		};
	}

	public override void InitWindowData ()
	{
		base.InitWindowData ();

		windowID = WindowID.WindowID_Introduction;
		windowData.windowType = UIWindowType.Normal;
		windowData.showMode = UIWindowShowMode.HideOther;
		useShowEfeect = true;
	}


	public void FillContent(int pid){
		StopCoroutine ("FillItem");
		StartCoroutine ("FillItem",pid);
		curPid = pid;

		attributes.Clear();
		attributes["产品名称"] = ConfigData.instance.productsConfig[curPid].name;
		Umeng.Analytics.EventBeginWithPrimarykeyAndAttributes("stay_introduction",curPid.ToString(),attributes);
	}

	IEnumerator FillItem(int pid){
		string path = "Texture/Products/" + pid + "/";
		Texture texture = Resources.Load<Texture> (path+ "background");
		if (texture != null) {
			bg.mainTexture = texture;
		}
		// Destroy takes effect at the end of the frame, so childCount stays constant during the
		// loop, and the wait below lets the removal finish.
		for (int i = 0; i < grid.transform.childCount; i++) {
			Destroy(grid.GetChild(i).gameObject);
		}
		intrList.Clear ();
		grid.Reposition ();
		yield return new WaitForEndOfFrame ();
		title.spriteName = "ptitle_"+pid;
		// The title is resized to its atlas sprite's native size only when a sprite named
		// ptitle_<pid> exists.
		UISpriteData usd = title.GetAtlasSprite ();
		if (usd != null) {
			title.width = usd.width;
			title.height= usd.height;
		}

		int number = 1;
		while (true) {
			// Yields a frame each time number reaches a multiple of 5, which spreads the loading
			// over several frames.
			if(number%5 == 0)	yield return 0;

			Texture picture = Resources.Load<Texture> (path + number);
			if (picture == null)	break;
			
			GameObject nitem = NGUITools.AddChild (grid.gameObject, intrTemplate);
			GameUtility.FindDeepChild<UITexture> (nitem, "Texture").mainTexture = picture;
			intrList.Add (nitem);
			grid.Reposition ();
			number++;
		}
		// number is still 1 only if picture 1 was missing, and then the empty-state panel is
		// shown.
		if (number != 1) {
			none.SetActive(false);
		} else {
			none.SetActive(true);
		}
		grid.Reposition ();
		grid.GetComponentInParent<UIScrollView> ().ResetPosition ();
	}
}
