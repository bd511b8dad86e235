/*
 * Shows one line of text for either an AddressBean (its address) or a LogisticsTraceDto (its
 * desc), and keeps the data in mData. A click passes a chosen address to the object named
 * AddressPanel.
 */
using MisaFen.UI;
using UnityEngine;
using UnityEngine.UI;

public class NearAddressItem : ScrollItem
{
    public Text mNearAddressName;

    /// <summary>
    /// 其他的ScrollItem方法
    /// </summary>
    public override void initData<T>(T data)
    {

        if (data is AddressBean)
        {
            AddressBean bean = data as AddressBean;
            mNearAddressName.text = bean.address;
        }
        else if (data is LogisticsTraceDto)
        {
          LogisticsTraceDto logistics=  data as LogisticsTraceDto;
            mNearAddressName.text = logistics.desc;
        }

        // mData is stored whatever the data type, and click acts only when it holds an
        // AddressBean.
        mData = data;
    }


    /// <summary>
    /// 选择附近地址
    /// </summary>
    public void click()
    {
        if (mData is AddressBean)
        {
            AddressBean info = mData as AddressBean;
            GameObject addressPanel = GameObject.Find("AddressPanel");
            if (mData != null)
                addressPanel.SendMessage("SetDetailAddress", info.address);
        }
    }


}
