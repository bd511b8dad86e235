/*
 * Drives the delivery-address form for an order. Start plays a voice prompt, sets the title bar,
 * fills the form from the user's saved default address, and asks the native Android or iOS side
 * for nearby addresses. The native side answers by calling GetAddressData on this object's name.
 * The province, city and district fields are shared: the saved address, the first nearby result
 * and the area picker each overwrite them, and whichever writes last is what confirmAddress
 * submits. setOrderCode must run before confirmAddress, because the stored order code is sent as
 * is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using System.Runtime.InteropServices;
using LitJson;
public class AddressCtrl : MonoBehaviour
{
    /// <summary>
    /// Native iOS entry point linked into the player; it gets the receiver object's name and the
    /// name of the method to report back to.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void getNearbyAddresses(string gameObjectName, string method);

    public GameObject mOrderSuccessPanel;
    public GameObject mAddressScroll;
    public GameObject mAreaPanel;
    private string mOrderCode;
    public Text mLocationAddress;

    string province = string.Empty;
    string city = string.Empty;
    string district = string.Empty;

    public InputField mNameField;
    public InputField mContactField;
    public InputField mDetailAddressField;

    AddressAdapter adapter = new AddressAdapter();
    public Scroller hScroller;
    AddressBean location;
    /// <summary>
    /// Id of the loaded saved address; it stays -1 when no default address came back, and is sent
    /// unchanged on confirm.
    /// </summary>
    int mAddressId = -1;


    /// <summary>
    /// Only Android and iPhone players make a request; on any other platform nothing is asked, so
    /// the nearby list never appears. Both branches pass this object's name and GetAddressData, so
    /// the reply arrives as a message to that method.
    /// </summary>
    public void LocationNearAddress()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("GetLocationData", gameObject.name, "GetAddressData");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            getNearbyAddresses(gameObject.name, "GetAddressData");
        }
    }

    /// <summary>
    /// Receives the native JSON array of addresses. A non-null list shows the scroll list, and if
    /// it has entries the first becomes the current region: province A, city B, district C shows as
    /// ABC. An empty list still shows the list and leaves the region unchanged.
    /// </summary>
    public void GetAddressData(string msg)
    {
        List<AddressBean> values = JsonMapper.ToObject<List<AddressBean>>(msg);
        if (values != null)
        {
            mAddressScroll.SetActive(true);
            if (values.Count > 0)
            {
                location = values[0];
                province = location.province;
                city = location.city;
                district = location.district;
                mLocationAddress.text =(location.province + location.city + location.district);
            }
            adapter.setData(values);
            if (hScroller != null)
            {
                hScroller.SetAdapter(adapter);
            }

        }
        else
        {
            // A null parse result hides the nearby list instead.
            mAddressScroll.SetActive(false);
        }
    }

    /// <summary>
    /// Copies a chosen nearby address into the detail field and closes the list.
    /// </summary>
    public void SetDetailAddress(string address)
    {
        mDetailAddressField.text = address .ToString();
        mAddressScroll.SetActive(false);
    }

    /// <summary>
    /// Both the default address and the location reply come back through callbacks; if both supply
    /// a region, the one that arrives last sets it.
    /// </summary>
    void Start()
    {
        InitTitleBar();
        GetDefaultAddress();
        GetLocationData();
    }

    public void ContactMusics()
    {

        SetSounds("Sounds/Location/InputContact");
    }

    public void PhoneMusics()
    {
        SetSounds("Sounds/Location/InputPhone");
    }

    public void DetailAddressMusics()
    {
        SetSounds("Sounds/Location/DetailAddress");
    }

    #region 加载数据action
    /// <summary>
    /// 加载用户默认的收货地址
    /// </summary>
    private void GetDefaultAddress()
    {
        // A missing stored id reads as -1, and the request is still made with it.
        int userId = PlayerPrefs.GetInt("userId", -1);
        AddressModel.getUserDefaultAress(userId, (data, err) =>
        {
            if (data != null)
            {
                // Remembering the id lets confirmAddress pass this saved record's id back with the
                // order.
                mAddressId = data.id;
                mNameField.text = data.contact.ToString();
                mContactField.text = data.phone.ToString();
                province = data.province;
                city = data.city;
                district = data.district;
                mLocationAddress.text=(data.province + data.city + data.district).ToString();
                mDetailAddressField.text = data.address.ToString();
            }
            else
            {
                // Only the user-not-found error shows a hint; any other failure leaves the form as
                // it was, with no message.
                if (err.errorCode == NetworkCode.UserNOtExist)
                {
                    ToolsUtils.ShowHintMessage(err.errMsg);
                }
            }
        });
    }

    private void GetLocationData()
    {
        LocationNearAddress();
    }


    private void InitTitleBar()
    {
        SetSounds("Sounds/Location/FindParentInputAddress");

        TitleBarCtr.initTitleTab(transform, "填写收货地址");
        RightTitleBarCtrl.initTitleTab(transform);
    }

    #endregion

    private void SetSounds(string path)
    {
        MusicPlayer.Play(Resources.Load<AudioClip>(path), false);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void setOrderCode(string orderCode)
    {
        mOrderCode = orderCode;
    }

    /// <summary>
    /// Opens the area picker and replaces its selection delegate on each call. The delegate updates
    /// the shared region fields and label at every picking step, but closes the panel only when
    /// isClickLast is true.
    /// </summary>
    public void ShowAreaScroll()
    {
        mAreaPanel.SetActive(true);
        AddressPicker addressPicker = mAreaPanel.GetComponent<AddressPicker>();
        addressPicker.selectedAddress = (province, city, district,isClickLast) =>
         {
             Debug.Log("是最后一次点击吗："+isClickLast);
             if (isClickLast)
             {
                 mAreaPanel.SetActive(false);
             }
             this.province = province;
             this.city = city;
             this.district = district;
             mLocationAddress.text =(province + city + district).ToString();
         };
    }

    public void confirmAddress()
    {
        // Checks run in order: contact name, phone, detail address, then region. The first empty
        // one shows its hint and stops the submit.
        string name = mNameField.text.ToString().Trim();
        string contact = mContactField.text.ToString().Trim();
        string address = mDetailAddressField.text.ToString().Trim();
        // The three parts are joined before trimming, so the region counts as empty only when all
        // of them are blank or whitespace.
        string location = (province + city + district).Trim();
        if (string.IsNullOrEmpty(name))
        {
            ToolsUtils.ShowHintMessage("联系人不能为空");
            return;
        }
        if (string.IsNullOrEmpty(contact))
        {
            ToolsUtils.ShowHintMessage("联系电话不能为空");
            return;
        }
        if (string.IsNullOrEmpty(address))
        {
            ToolsUtils.ShowHintMessage("详细地址不能为空");
            return;
        }
        if (string.IsNullOrEmpty(location))
        {
            ToolsUtils.ShowHintMessage("所在地区不能为空");
            return;
        }
        int userId = PlayerPrefs.GetInt("userId", -1);
        OrderModel.ConfirmOrderAddress(userId, mOrderCode, province, city, district, address, contact, name, mAddressId, (confirmed, err) =>
        {
            // On success the form hides itself, shows the success panel, sends an analytics event,
            // and hands the order code to the panel's BuySuccessCtr.
            if (confirmed)
            {
                mOrderSuccessPanel.SetActive(true);
                gameObject.SetActive(false);
                UmengConn.UmengSingleStatistic("Dplus_AddressSubmitedId");
                BuySuccessCtr sc = mOrderSuccessPanel.GetComponent<BuySuccessCtr>();
                sc.SetData(mOrderCode);
            }
            else
            {
                // Only these three error codes show a hint; any other failure is silent.
                if (err.errorCode == NetworkCode.UserNOtExist)
                {
                    ToolsUtils.ShowHintMessage(err.errMsg);
                }
                else if (err.errorCode == NetworkCode.NotFoundUserOrder)
                {
                    ToolsUtils.ShowHintMessage(err.errMsg);
                }
                else if (err.errorCode == NetworkCode.NotFoundUserAddress)
                {
                    ToolsUtils.ShowHintMessage(err.errMsg);
                }
            }

        });

    }


}
