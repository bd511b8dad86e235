/*
 * Requests the bootstrap reply and shows the upgrade dialog prefab when an upgrade is needed; the
 * dialog's own UpgradeCtrl component then handles its buttons. The download URL is handed between
 * the two through PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeCtrl : MonoBehaviour
{
    public Button mExitButton;
    RecommandDialogAlert mRecommandDialog;
    string mDownloadUrl;
    const string AppStoreUrl = "https://apps.app-store.example/app/id0000000000";

    void Start()
    {

    }

    void Update()
    {

    }

    public void GetAppBootstrap()
    {

        // -1 is sent when no user id has been stored yet.
        int userId = PlayerPrefs.GetInt("userId", -1);
        int versionCode = BuildSetting.GetVersionCode();

        AppBootstrapModel.AppBootstrap (userId
			, versionCode
            ,(bean , errorBean) =>
        {
            if (bean == null) {
                return;
            }
            // Posted for every non-null reply, before the upgrade check and whatever its result.
            NotificationCenter.DefaultCenter().PostNotification(this, "GetGameSwitchConfFinished");

            if (!bean.upgrade.needUpgrade) {
                return;
            }

            if (!string.IsNullOrEmpty(bean.upgrade.downloadUrl)) {
                PlayerPrefs.SetString("downloadUrlKey", bean.upgrade.downloadUrl);
            }
            mRecommandDialog = new RecommandDialogAlert();

            mRecommandDialog.InitDialogAlert(Resources.Load("Prefabs/UpgradeDialogView"),string.Empty,string.Empty);
            var upgardeView = mRecommandDialog.contentGameObject.GetComponent<UpgradeCtrl>();
            // The exit button comes from the UpgradeCtrl on the instantiated dialog, not from this
            // object, and is hidden for forced updates.
            mExitButton = upgardeView.GetComponent<UpgradeCtrl>().mExitButton;
            mExitButton.gameObject.SetActive (!bean.upgrade.forceUpdate);
        });


    }

    public void UpgradeButtonClick()
    {
        // Without the downloader app, the saved URL is opened with Application.OpenURL, and
        // nothing opens when no URL was saved; either way the dialog closes.
        if (!JumpAppTool.hasInstalledQQDownloader())
        {

            string downloadurl = PlayerPrefs.GetString("downloadUrlKey");
            if (!string.IsNullOrEmpty(downloadurl))
            { 
                Application.OpenURL(downloadurl);
            }
        }
        else
        {
            JumpAppTool.UpgardeVersionByQQDownloader();
        }
        Dismiss();
    }

    public void ExitButtonClick()
    {
        Dismiss();
    }

    void Dismiss()
    {
        Destroy(this.gameObject);
    }
}
