/*
 * Chooses which order panel to show when the scene starts. The panel index comes from the
 * OrderManagerShowId preference (0 by default) and the data from SceneStateCtrl, and
 * SetCurrentPanel activates one panel and hands it that data.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderControl : MonoBehaviour {
    public GameObject mBuyPay, mAddressPanel, mBuySuccess, mOrderDetail, mCancleOrderPanel;
	// Use this for initialization
	void Start () {
        int position = PlayerPrefs.GetInt("OrderManagerShowId", 0);
        object data = SceneStateCtrl.instance.getCurrentSceneData();
        SetCurrentPanel(position, data);

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Only four panels are hidden first, so mCancleOrderPanel keeps its current state unless it is
    /// the one chosen, and an index that matches no case leaves those four hidden. The address,
    /// detail and cancel panels cast data to string as an order code, while BuyPay gets the raw
    /// object because SetGoodsId checks its type.
    /// </summary>
    public void SetCurrentPanel(int position, object data) {
        mBuyPay.SetActive(false);
        mBuySuccess.SetActive(false);
        mAddressPanel.SetActive(false);
        mOrderDetail.SetActive(false);
        switch (position) {
            case (int)OrderType.BuyPay:
                mBuyPay.SetActive(true);
                BuyPayCtrl buyCtrl = mBuyPay.GetComponent<BuyPayCtrl>();
                buyCtrl.SetGoodsId(data);
                break;
            case (int)OrderType.AddressPanel:
                mAddressPanel.SetActive(true);
                AddressCtrl ctrl = mAddressPanel.GetComponent<AddressCtrl>();
                ctrl.setOrderCode((string)data);
                break;
            case (int)OrderType.BuySuccess:
                mBuySuccess.SetActive(true);
                break;
            case (int)OrderType.MyOrder:
                mOrderDetail.SetActive(true);
                mOrderDetail.GetComponent<OrderDetailCtr>().SetData((string)data);
                break;
            case (int)OrderType.CancleOrder:
                mCancleOrderPanel.GetComponent<CloseOrderCtr>().SetOrderCode((string)data);
                mCancleOrderPanel.SetActive(true);
                break;
        }
    }




    void ShowPanel() { 
    }
}
