/*
 * Drives a share dialog. InitShareDialog clones the ShareDialog prefab under the scene's Canvas,
 * copies the button references from the clone's own ShareDialogCtrl, and tweens it up from zero
 * scale. Each share method first checks that WeChat or QQ is installed, showing an Android toast
 * through the current activity if it is not. It then hands a platform number and fixed content to
 * ShareUtils, naming this object and OnShareResult as the callback target.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShareDialogCtrl : MonoBehaviour
{
    public Image mExitBtn;// 关闭按钮

    public Image mWeChat; // 微信分享按钮
    public Image mWXMoments; // 微信朋友圈分享按钮
    public Image mQQ; // qq分享按钮
    public Image mQZone; // qq空间分享按钮

    public GameObject mShareDialog; // 分享弹窗对象

    public void InitShareDialog() // 初始化视频分享对话框
    {
        // The prefab must exist at Resources/Prefabs/ShareDialog, and an object named Canvas must
        // be in the scene, or the parent assignment below has nothing to attach to.
        mShareDialog = (GameObject)Instantiate(Resources.Load("Prefabs/ShareDialog"));
        GameObject canvas = GameObject.Find("Canvas");
        mShareDialog.transform.parent = canvas.transform; // 设置对话框父级
        Transform trans = mShareDialog.transform;
        trans.localPosition = Vector3.zero;
        // Zero scale hides the dialog until the tween below grows it; a zero sizeDelta makes the
        // rect exactly fill its anchors.
        trans.localScale = Vector3.zero;
        trans.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        // The clone carries its own ShareDialogCtrl, so these fields end up pointing at the
        // buttons inside the new dialog.
        mExitBtn = mShareDialog.GetComponent<ShareDialogCtrl>().mExitBtn;
        mWeChat = mShareDialog.GetComponent<ShareDialogCtrl>().mWeChat;
        mWXMoments = mShareDialog.GetComponent<ShareDialogCtrl>().mWXMoments;
        mQQ = mShareDialog.GetComponent<ShareDialogCtrl>().mQQ;
        mQZone = mShareDialog.GetComponent<ShareDialogCtrl>().mQZone;

        // Grows the dialog to full size over half a second, played once.
        trans.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetLoops(1, LoopType.Restart);
    }

    public void ExitDialog() // 退出对话框
    {
        // Does nothing when no dialog is referenced.
        if (mShareDialog != null)
        {
            Destroy(mShareDialog);
        }
    }

    public void ShareToWeChat() // 分享到微信
    {
        if (!ShareUtils.CheckWXInstalled()) // 未安装微信
        {
            // showToast is called by name on the activity, so the Android activity has to provide
            // a method with that name.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showToast", "未安装微信");
            return;
        }
        // Platform numbers: 0 WeChat friends, 1 Moments, 2 QQ, 3 QZone.
        SetContentToShare(0);
    }

    public void ShareToWXMoments() // 分享微信朋友圈
    {
        if (!ShareUtils.CheckWXInstalled()) // 未安装微信
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showToast", "未安装微信");
            return;
        }
        SetContentToShare(1);
    }

    public void ShareToQQ() // 分享qq好友
    {
        // QQ and QZone sharing both depend on the QQ client check.
        if (!ShareUtils.CheckQQInstalled()) // 未安装QQ
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showToast", "未安装QQ");
            return;
        }
        SetContentToShare(2);
    }

    public void ShareToQZone() // 分享QQ空间
    {
        if (!ShareUtils.CheckQQInstalled()) // 未安装QQ
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showToast", "未安装QQ");
            return;
        }
        SetContentToShare(3);
    }

    /**
     *	设置分享内容
     *	platformType: 分享平台
     */
    private void SetContentToShare(int platformType)
    {
        // gameObject.name and "OnShareResult" go to ShareUtils as the callback target, along with
        // a fixed title, text, image URL and link.
        ShareUtils.SetContentToShare(
            // 分享平台
            platformType,
            // callback回调对象名
            gameObject.name,
            // callback回调方法名
            "OnShareResult",
            // 标题
            "这里的玩具太酷了",
            // 内容
            "天马乐园有很多酷炫的玩具，我们一起来玩吧",
            // 分享图片
            "http://img.toypark.example/avatar/app_icon.png",
            // 分享url
            "http://www.toypark.example/d/?s=Share3D"
        );
    }

    /**
     * 	分享回调方法
     */
    public void OnShareResult(string code)
    {
        // Returns before parsing, because int.Parse throws on null or empty text.
        if (code == null || string.Empty.Equals(code)) // 分享失败，code为空
        {
            return;
        }

        Debug.Log("分享结果--------------------==" + code);
        // Non-numeric text makes int.Parse throw. Codes other than 1, -1 and 0 are only logged by
        // the line above. For example, "1" logs success, "0" logs cancel and "-1" logs failure.
        switch (int.Parse(code))
        {
            case 1:
                Debug.Log("Cxland分享成功");
                break;

            case -1:

                Debug.Log("Cxland分享失败");

                break;

            case 0:

                Debug.Log("Cxland分享取消");

                break;
        }
    }
}
