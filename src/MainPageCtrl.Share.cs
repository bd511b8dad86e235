using UnityEngine;

/*
 * The share part of the Main page: the share prompt opens the share dialog.
 */
public partial class MainPageCtrl
{
	//打开分享弹窗
	void ShareContent(){
		GetComponent<ShareDialogCtrl> ().InitShareDialog ();
	}
}
