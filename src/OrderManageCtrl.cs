/*
 * On Start, loads up to 500 orders from page 1 for the id stored under "userId", or -1 when
 * absent, and shows them in the scroller through an OrderAdapter. When the bean is null, as on
 * errors, or its count is zero, it instead adds the shared empty-state panel. That panel says no
 * toys have been bought yet, and its button calls OnBuyToy.
 */
using AssemblyCSharp;
using MisaFen.UI;
using UnityEngine;

public class OrderManageCtrl : MonoBehaviour
{
    public Scroller hScroller;
    private OrderAdapter adapter = new OrderAdapter();

    void Start ()
    {
        getOrderData();
    }

    public void getOrderData()
    {
        var userId = PlayerPrefs.GetInt("userId", -1);
        ToyOrderModel.getMyOrder(userId, 1, 500, (OrderHistoryBean bean, ErrorBean err) => {
            // Emptiness is judged by the server's count field, not by the length of the list.
            if (bean != null && bean.count>0)
            {
                adapter.setData(bean.list);
                if (hScroller != null)
                {
                    hScroller.SetAdapter(adapter);
                }
            }
            else
            {
                var emptyPanel = Resources.Load("Prefabs/UserInfoEmptyPanle") as GameObject;
                var emptyItem = GameTools.AddChild(this.transform, emptyPanel);
                var userCtr = emptyItem.GetComponent<UserHomeEmptyCtr>();
                if (userCtr != null)
                {
                    userCtr.mContent.text = "还没有购买过玩具喔";
                    userCtr.mBtnTitle.text = "去购买新奇玩具";
                    userCtr.mGoToy.onClick.AddListener(() => {
                        userCtr.OnBuyToy();
                    });
                }
            }           
        });
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
