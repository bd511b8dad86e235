/*
 * Lists the games of one product. FillContent sets the product background and restarts FillItem,
 * which destroys the previous entries. If the product has no games, FillItem shows a link to its
 * AR or arena window. Otherwise it builds one GameItem per configured game, with a description, an
 * image and the installed state reported by the Android activity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGame : UIBaseWindow {

	public GameObject gitemTemplate;

	GameObject btnReturn;
	GameObject none;
	UITexture bg;
	UIGrid grid;

	List<GameObject> gitemList = new List<GameObject>();

	public override void InitWindowOnAwake ()
	{
		InitWindowData ();

		windowID = WindowID.WindowID_Game;

		base.InitWindowOnAwake ();

		btnReturn = GameUtility.FindDeepChild (gameObject, "btnReturn").gameObject;
		grid = GameUtility.FindDeepChild<UIGrid> (gameObject, "content/Scroll View/Grid");
		none = GameUtility.FindDeepChild (gameObject, "none").gameObject;
		bg = GameUtility.FindDeepChild<UITexture> (gameObject, "bg");

		UIEventListener.Get (btnReturn).onClick = (go) => {
			UIManager.GetInstance ().ReturnWindow ();
		};


	}

	public override void InitWindowData ()
	{
		base.InitWindowData ();

		windowData.showMode = UIWindowShowMode.HideOther;
		windowData.windowType = UIWindowType.Normal;
		useShowEfeect = true;
	}

	IEnumerator FillItem (int pid)
	{
        // The end-of-frame wait below lets the destroyed entries go away before new children are
        // added.
        if (gitemList.Count != 0)
        {
            foreach (GameObject gi in gitemList)
            {
                Destroy(gi);
            }
            gitemList.Clear();
        }
        ConfigData.CProduct product = ConfigData.instance.productsConfig[pid];
        List<ConfigData.CGameItem> gameConf = product.gamesConfig;
        grid.Reposition();
        yield return new WaitForEndOfFrame();
		if (gameConf.Count == 0) {
			GameObject btnJump = GameUtility.FindDeepChild(none,"Label").gameObject; 
			none.SetActive(true);
            // Product 4 uses a fixed name instead of its configured one, and products 9 and 12
            // drop the AR suffix. Products 9 and 12 open the arena window; the others open the AR
            // window, with 4 mapped to AR product 10.
            btnJump.GetComponent<UILabel>().text = "[u]点此前往\"" + (pid == 4 ? "魔法学堂" : product.name) + (pid != 9 && pid != 12 ? "AR\"游戏" : "\"游戏");
            UIEventListener.Get(btnJump).onClick = (go) =>
            {
                if (pid == 9 || pid == 12)
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
                    UIManager.GetInstance().GetGameWindowScript<UIArena>(WindowID.WindowID_Arena).FillContent(pid);
                }
                else
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_AR);
                    UIManager.GetInstance().GetGameWindowScript<UIAR>(WindowID.WindowID_AR).FillContent(pid == 4 ? 10 : pid, 0);
                }
			};
			yield break;
		} else {
			none.SetActive(false);
		}
		// One activity handle is reused to ask CheckAppInstalled about each game. A game with an
		// empty package name counts as not installed, and no call is made for it.
		AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
		System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		for (int i = 0; i < gameConf.Count; i++) {
			GameObject gitem = NGUITools.AddChild (grid.gameObject, gitemTemplate);
			ConfigData.CGameItem gi = gameConf [i];
			// The builder is reset for each image path; for example, gid 7 gives
			// Texture/Games/7/1.
			sb.Remove (0, sb.Length);
			sb.Append ("Texture/Games/");
			sb.Append (gi.gid);
			sb.Append ("/1");
			GameUtility.FindDeepChild<UILabel> (gitem, "desc/text").text =  gi.lDesc;
			GameUtility.FindDeepChild<UITexture> (gitem,"Img").mainTexture = Resources.Load<Texture>(sb.ToString());
			// The separator sprite is turned on for every entry except the last.
			if(i != gameConf.Count-1)		GameUtility.FindDeepChild(gitem,"Sprite").gameObject.SetActive(true);
			gitem.GetComponent<GameItem>().Init(gi,gi.pkgName == string.Empty?false:jo.Call<bool>("CheckAppInstalled",gi.pkgName));
			gitemList.Add (gitem);
		}
		grid.Reposition ();
	}

	public void FillContent(int pid){
		Texture bgTexture = Resources.Load<Texture> ("Texture/Products/"+pid+"/background");
		if (bgTexture != null)
			bg.mainTexture = bgTexture;
		StopCoroutine ("FillItem");
		StartCoroutine ("FillItem",pid);
	}
}
