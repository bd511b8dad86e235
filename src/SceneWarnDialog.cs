/*
 * Shows a reminder dialog about an order and sends the user to the order screen. InitDialogAlert
 * instantiates the prefab under the first CanvasScaler and copies the panel, title and image
 * references from the prefab's own SceneWarnDialog. It shows the address panel for type 1 or the
 * pay panel for type 2, then scales the dialog up. The SceneWarnBean is stored after setup in a
 * static field, shared by every instance. Each button logs an analytics event, saves the target
 * tab in PlayerPrefs, opens the order manager and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;
using System.Collections.Generic;
using DG.Tweening;

public class SceneWarnDialog : MonoBehaviour
{

    public Transform dialog;      

    private Transform contentTrans;
    private GameObject contentGameObject;
    public GameObject mGotoPayPanel;
    public GameObject mAddAdress;
    public Text mTittle;

    public Image mCancle;
    public Image mPayToyImage;
    public Image mAdressToyImage;
    /// <summary>
    /// Because this field is static, GotoPayFor and AddAdress use the last bean passed to any
    /// InitDialogAlert, even when it came through a different instance.
    /// </summary>
    private static SceneWarnBean mSceneWarnBean;

    public GameObject InitDialogAlert(Object prefab, int dialogType,string imageUrl,SceneWarnBean sceneWarnBean)
    {
        CanvasScaler canvasScaler = FindObjectOfType<CanvasScaler>();
        SetupDialog(canvasScaler, prefab, dialogType,imageUrl);
        mSceneWarnBean = sceneWarnBean;
        return contentGameObject;
    }

    private void SetupDialog(CanvasScaler canvasScaler, Object prefab, int type,string imageUrl)
    {
        contentGameObject = Instantiate(prefab) as GameObject;
        contentTrans = contentGameObject.transform;
        contentTrans.SetParent(canvasScaler.transform);
        contentTrans.localPosition = Vector3.zero;
        contentTrans.localScale = Vector3.zero;
        contentTrans.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        mGotoPayPanel = contentGameObject.GetComponent<SceneWarnDialog>().mGotoPayPanel;
        mAddAdress = contentGameObject.GetComponent<SceneWarnDialog>().mAddAdress;

        mTittle = contentGameObject.GetComponent<SceneWarnDialog>().mTittle;
        mCancle = contentGameObject.GetComponent<SceneWarnDialog>().mCancle;
        // A type other than 1 or 2 leaves both panels and the title as the prefab has them, and
        // loads no image.
        switch (type)
        {
            case 1:
                if (mAddAdress != null)
                {
                    this.mAddAdress.gameObject.SetActive(true);
                }
                if (mGotoPayPanel != null)
                {
                    mGotoPayPanel.gameObject.SetActive(false);
                }
                mTittle.text = "提醒";
                this.mAdressToyImage = contentGameObject.GetComponent<SceneWarnDialog>().mAdressToyImage;
                UnityImageLoader.ImageLoader.GetInstance().Display(mAdressToyImage, imageUrl);
                break;
            case 2:
                if (mAddAdress != null)
                {
                    this.mAddAdress.gameObject.SetActive(false);
                }
                if (mGotoPayPanel != null)
                {
                    mGotoPayPanel.gameObject.SetActive(true);
                }
                mTittle.text = "提醒";
                this.mPayToyImage = contentGameObject.GetComponent<SceneWarnDialog>().mPayToyImage;
                UnityImageLoader.ImageLoader.GetInstance().Display(mPayToyImage, imageUrl);

                break;

            default:
                break;
        }



        if (!dialog)
            dialog = contentTrans;
        dialog.localScale = Vector3.zero;

       
        contentTrans.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetLoops(1, LoopType.Yoyo);

    }

    public void Dismiss()
    {
        Destroy(gameObject);
    }

    public void GotoPayFor()
    {
        // Without a stored bean the button does nothing and the dialog stays open.
        if (mSceneWarnBean != null)
        {
            Dictionary<string, object> logData = new Dictionary<string, object>();
            logData.Add("来源入口", "弹窗提示");
            logData.Add("订单状态", "待付款");
            UmengConn.UmengMutilStaticstic("Dplus_ClickOrderId", logData);
            // The chosen tab is stored under OrderManagerShowId and saved before ShowOrderManager
            // is called; AddAdress does the same with AddressPanel.
            PlayerPrefs.SetInt("OrderManagerShowId", (int)OrderType.BuyPay);
            PlayerPrefs.Save();
            SceneStateCtrl.instance.ShowOrderManager(mSceneWarnBean);
            Dismiss();
        }
    }

    public void AddAdress()
    {
        if (mSceneWarnBean != null)
        {
            Dictionary<string, object> logData = new Dictionary<string, object>();
            logData.Add("来源入口", "弹窗提示");
            logData.Add("订单状态", "待填地址");
            UmengConn.UmengMutilStaticstic("Dplus_ClickOrderId", logData);
            PlayerPrefs.SetInt("OrderManagerShowId", (int)OrderType.AddressPanel);
            PlayerPrefs.Save();
             // Unlike GotoPayFor, which passes the whole bean, this passes only the order code, so
             // orderInfo must be non-null.
             SceneStateCtrl.instance.ShowOrderManager(mSceneWarnBean.orderInfo.orderCode);


            Dismiss();
        }
    }
}
