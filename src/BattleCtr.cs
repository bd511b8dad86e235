/*
 * Routes scan results and back presses between the battle scan screen and the one-vs-one or
 * two-vs-two panels. Every decision first checks mCtrl.mOneScanType against 3001002. Only if that
 * fails does it check mTwoCtrl.mScanType against 3001001, so the one-vs-one side wins when both
 * match. The matching controller's type then separates a start scan (1) from an end scan (2).
 * Leaving the scan screen turns on the matching panel and turns off mQRscan, mScanCamera and
 * mScanCtr.
 */
using UnityEngine;
using AssemblyCSharp;

public class BattleCtr : MonoBehaviour
{
    #region 编辑器属性 
    public QRCodeDecodeController e_qrController;
    public GameObject mQRscan;
    public GameObject mOneVsOne;
    public GameObject mScanCamera;
    public GameObject mScanCtr;
    public GameObject mTwoVsTwo;
    public OneVsOneCtr mCtrl;
    public TwoVsTwoCtr mTwoCtrl;
    #endregion

    #region 成员变量
    private int mOneVsTag = -1;//进入扫码还是开始游戏的判断
    private int mTwoVsTag = -1;//进入扫码还是开始游戏的判断
    #endregion

    // Use this for initialization
    void Start()
    {

    }

    void OnDestory()
    {

    }
    #region  处理Native发送的消息  //界面之间的数据传输
    /// <summary>
    /// Scanned text enters here. It is ignored when null or empty, when the matching controller's
    /// type is neither 1 nor 2, or when neither scan type matches.
    /// </summary>
    public void RecieveScanContentFromNative(string dataText)
    {
        Debug.Log("扫描的二维码    " + dataText);
        if (!string.IsNullOrEmpty(dataText))
        {
            if (mCtrl.mOneScanType == 3001002) //1V1
            {
                if (mCtrl.type == 1)     //开始战斗的扫描内容
                {
                    UploadScanCode(dataText);
                }
                else if (mCtrl.type == 2)   //结束战斗的扫描内容
                {
                    GameOverScan(dataText);
                }
            }
            else if (mTwoCtrl.mScanType == 3001001) //2V2
            {
                if (mTwoCtrl.type == 1)     //开始战斗的扫描内容
                {
                    UploadScanCode(dataText);
                }
                else if (mTwoCtrl.type == 2)   //结束战斗的扫描内容
                {
                    GameOverScan(dataText);
                }
            }
        }
    }

    /// <summary>
    /// 上传扫描的陀螺信息
    /// </summary>
    /// <param name="dataText"></param>
    private void GameOverScan(string dataText)
    {
        // An end scan goes straight to the matching controller's settlement, with no upload from
        // this class.
        if (mCtrl.mOneScanType == 3001002)  //1V1
        {
            mOneVsOne.SetActive(true);
            mQRscan.SetActive(false);
            mScanCamera.SetActive(false);
            mScanCtr.SetActive(false);

            // The raw scanned text and false are passed to settlement once the panel is visible
            // again.
            mCtrl.BattleSettlement(dataText, false);
        }
        else if (mTwoCtrl.mScanType == 3001001)  //2V2
        {
            mTwoVsTwo.SetActive(true);
            mQRscan.SetActive(false);
            mScanCamera.SetActive(false);
            mScanCtr.SetActive(false);

            mTwoCtrl.BattleSettlement(dataText, false);
        }
    }

    /// <summary>
    /// 上传扫描开始战斗的陀螺信息
    /// </summary>
    /// <param name="content"></param>
    private void UploadScanCode(string content)
    {
        // The start scan is uploaded first, and only a non-null GyroBean counts as success.
        BattleToyModel.BattleScan(content, false, (GyroBean data, ErrorBean err) =>
        {
            if (data != null)
            {
                ScanFinish(data);
            }
            else
            {
                // Only these two error codes show a hint with the server's message. Any other
                // error leaves the scan screen open with no feedback.
                if (err.errorCode == NetworkCode.ToyNotGyro)
                {
                    ToolsUtils.ShowHintMessage(err.errMsg);
                }
                else if (err.errorCode == NetworkCode.ToyPlaying)
                {
                    ToolsUtils.ShowHintMessage(err.errMsg);
                }
            }
        });
    }
    #endregion

    #region 每个界面上面的返回按键

    /// <summary>
    /// Back performs the same screen switch as a finished scan, but passes no data to either
    /// controller.
    /// </summary>
    public void OnBackClick()
    {

        if (mCtrl.mOneScanType == 3001002) //1V1
        {
            mOneVsOne.SetActive(true);
            mQRscan.SetActive(false);
            mScanCamera.SetActive(false);
            mScanCtr.SetActive(false);
        }
        else if (mTwoCtrl.mScanType == 3001001)  //2V2
        {
            mTwoVsTwo.SetActive(true);
            mQRscan.SetActive(false);
            mScanCamera.SetActive(false);
            mScanCtr.SetActive(false);
        }
    }


    /// <summary>
    /// 进入开始界面，获取陀螺信息
    /// </summary>
    /// <param name="data"></param>
    private void ScanFinish(GyroBean data)
    {
        if (mCtrl.mOneScanType == 3001002) //1V1
        {
            mOneVsOne.SetActive(true);
            mQRscan.SetActive(false);
            mScanCamera.SetActive(false);
            mScanCtr.SetActive(false);

            // The one-vs-one controller receives the uploaded GyroBean itself.
            mCtrl.GetScanData(data);
        }
        else if (mTwoCtrl.mScanType == 3001001)  //2V2
        {
            mTwoVsTwo.SetActive(true);
            mQRscan.SetActive(false);
            mScanCamera.SetActive(false);
            mScanCtr.SetActive(false);

            // The two-vs-two controller is told to load its scan data without being given the
            // GyroBean.
            mTwoCtrl.GetScanData();
        }
    }
    #endregion
}
