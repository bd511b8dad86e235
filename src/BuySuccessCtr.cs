/*
 * Controls the purchase-success screen: it keeps the order code passed to SetData and offers two
 * exits, opening the order detail panel with that code or returning to the ENTZone with the order
 * view preset.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuySuccessCtr : MonoBehaviour {
    public GameObject orderDetail;
    private string mOrderCode;
    // Use this for initialization
	void Start () {
        InitTitleBar();
	}
    void InitTitleBar() {
        TitleBarCtr.initTitleTab(transform, "");
    }
    public void LookOrderDetail() {
        this.gameObject.SetActive(false);
        OrderDetailCtr mOrderDetailCtr = orderDetail.GetComponent<OrderDetailCtr>();
        mOrderDetailCtr.SetData(mOrderCode);
        orderDetail.SetActive(true);
    }

    public void GoToysShop()
    {
        // Both values are saved before the scene change; OrderControl.Start reads
        // OrderManagerShowId to pick the panel it shows.
        PlayerPrefs.SetInt("ENTZoneIndex", (int)ENTZoneIndexType.MTMyOrder);
        PlayerPrefs.SetInt("OrderManagerShowId", (int)OrderType.BuySuccess);
        PlayerPrefs.Save();
        SceneStateCtrl.instance.ShowENTZone(null);
    }

    public void SetData(string orderCode)
    {
        mOrderCode = orderCode;
    }
	// Update is called once per frame
	void Update () {
		
	}
}
