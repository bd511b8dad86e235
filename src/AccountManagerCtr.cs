/*
 * Opens one account panel, chosen by the string the previous scene passed through SceneStateCtrl,
 * and sets its title where the panel has one.
 */
using UnityEngine;
using QRCode;
using UnityEngine.UI;

public class AccountManagerCtr : MonoBehaviour {
	private string mEnteryAccountMan;

	public GameObject mLoginOtherAccount;
	public GameObject mCompleteAccountInfo;
	public GameObject mModifyPassword;
	public GameObject mLoginedSelect;

	private Text mTitle;
	private Text mLoginTitle;

	void Start () {
		// Both title texts are read from the panel components in Start, before selectScene uses
		// them.
		mTitle = mCompleteAccountInfo.GetComponent<CompleteAccountInfo>().mTitle;
		mLoginTitle = mLoginOtherAccount.GetComponent<LoginOtherAccount>().mTitle;
		mEnteryAccountMan = (string)SceneStateCtrl.instance.getCurrentSceneData();
		selectScene(mEnteryAccountMan);
	}

	private void selectScene(string enteryActivity){
		// An unknown or null string matches no case and leaves every panel as it was.
		switch (enteryActivity) {
		case "LoginOtherAccount":
			mLoginOtherAccount.SetActive (true);
			mLoginTitle.text = "登录其他账号";
			break;
		case "CompleteAccountInfo":
			mCompleteAccountInfo.SetActive (true);
			mTitle.text = "补充账号信息";
			// Stores 2 under RegistOrComplete whenever the completion panel is opened.
			PlayerPrefs.SetInt ("RegistOrComplete", 2);
			PlayerPrefs.Save ();
			break;
		case "LoginedSelect":
			mLoginedSelect.SetActive (true);
			break;
		case "ModifyPassword":
			mModifyPassword.SetActive (true);
			break;

		// The QR-scan entries open the same panels with the same titles and settings as their
		// plain cases.
		case "CompleteAccountInfo_QRScanScene":
			mCompleteAccountInfo.SetActive (true);
			mTitle.text = "补充账号信息";
			PlayerPrefs.SetInt ("RegistOrComplete", 2);
			PlayerPrefs.Save ();
			break;
		case "LoginOtherAccount_QRScanScene":
			mLoginOtherAccount.SetActive (true);
			mLoginTitle.text = "登录其他账号";
			break;


		}



	}

	// Update is called once per frame
	void Update () {

	}
}
