/*
 * The startup login screen works in one of two ways on Start. When no "userId" is stored, it
 * registers the device through AccountManager.SetUp. Otherwise it fetches the stored user's info.
 * Either way it opens the main scene after a fixed 2-second delay, and the user-info callback is
 * empty, so the scene change does not wait for that reply.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * 
 * 登陆
 **/
public class Login : MonoBehaviour
{
    public InputField mPasswordFd;
    public InputField mAccountFd;
    public Text nickname;

    void Start()
    {
        this.initSetUp();
    }

    // 登陆初始化
    private void initSetUp()
    {
        int userId = PlayerPrefs.GetInt("userId", -1);
        // StartsWith is case-sensitive, so only a string beginning with lowercase "ios" gives
        // device type 2, and "iOS ..." gives 1.
        int deviceType = SystemInfo.operatingSystem.StartsWith("ios") ? 2 : 1;
        string osName = SystemInfo.operatingSystem;
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        string deviceModel = SystemInfo.deviceModel;
        string[] os = null;

        if (!string.IsNullOrEmpty(osName))
        {
            // For example, "Android OS 10 / API-29" splits on '/' and os[0], "Android OS 10 ", is
            // sent as the OS name. "111111" is sent when the OS string is empty.
            os = osName.Split('/');
        }

        if (userId == -1)
        {
            AccountManager.Instance.SetUp(deviceType, os == null ? "111111" : os[0], deviceId, deviceModel, this.SetUpCallBack);
        }
        else {
            GetUserInfo(userId);
            // Invoke finds the method by its name string, so renaming EnteryMainScene stops the
            // scene change without a compile error.
            this.Invoke("EnteryMainScene" ,2);
        }
    }

    // 初始化
    private void SetUpCallBack(SetUpBean setUp) {
        // When SetUp yields null, nothing further happens and the main scene is never opened.
        if (setUp != null) {
            this.GetUserInfo(setUp.userId);
            this.Invoke("EnteryMainScene", 2);
        }
    }

    // 进入场景
    private void EnteryMainScene(){
        SceneStateCtrl.instance.ShowMain(null);
    }

    private void GetUserInfo(int userId) {
        AccountManager.Instance.GetUserInfo(userId, delegate (UserInfo userInfo) {
        });
    }
}
