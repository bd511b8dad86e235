/*
 * Title bar component. OnMainMenu unwinds the scene stack to Main, BackHome steps back one entry,
 * and initTitleTab builds the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleBarCtr : MonoBehaviour
{
	public Text mTitle;
	public Button mBack;
	public Button mMainMenu;
	public Image mMainMenuImg;

	public void OnMainMenu ()
	{
		SceneStateCtrl.instance.PopToMain ();
	}

	public void BackHome ()
	{
	    SceneStateCtrl.instance.Back();
	}

	/// <summary>
	/// Loads Prefabs/TitleBar under the given transform and sets its title. With no title argument
	/// the label is blank.
	/// </summary>
	public static TitleBarCtr initTitleTab(Transform transform, string title = "")
	{
        GameObject obj = GameTools.DyNamicLoadPrefabs(transform, "Prefabs/TitleBar");
		TitleBarCtr titleBarCtrl = obj.GetComponent<TitleBarCtr> ();
		titleBarCtrl.mTitle.text = title;
		return titleBarCtrl;
	}
}
