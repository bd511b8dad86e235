/*
 * Loads the user's toys when the screen starts and fills the horizontal list, or shows an empty
 * panel instead. The user id comes from PlayerPrefs and defaults to 0 when it was never stored.
 * One request asks for page 1 with up to 500 entries, so no later pages are fetched.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using MisaFen.UI;
using UnityEngine;
using UnityEngine.Events;

public class UserToyCtrl : MonoBehaviour
{
    public Scroller hScroller;

    UserToyScrollAdapter adapter = new UserToyScrollAdapter();

    List<UserToyBean> mList = new List<UserToyBean>();

    private void Start()
    {
        int userId = PlayerPrefs.GetInt("userId");
        UserToyModel.GetProperties(userId, 1, 500, (List<UserToyBean> listBean, ErrorBean errorBean) =>
        {
            if (listBean != null)
            {
                // The model always puts a scan placeholder at index 0, so a count of 1 means the
                // server returned no toys; 2 or more means at least one real toy.
                if (listBean.Count > 1)
                {
                    mList = listBean;
                    adapter.setData(listBean);
                    // The data is stored on the adapter even without a scroller, but nothing is
                    // displayed until SetAdapter runs.
                    if (hScroller != null)
                    {
                        hScroller.SetAdapter(adapter);
                    }
                }
                else
                {
                    ShowEmpty();
                }
            }
            else
            {
                // A null list covers both a server error and a network failure; the error bean is
                // ignored and the user sees the same empty panel.
                ShowEmpty();
            }
        });
    }

    private void ShowEmpty()
    {
        GameObject prefab = 
            Resources.Load("Prefabs/UserInfoEmptyPanle") as GameObject;
        // The panel is added as a child of this object, keeping the prefab's local layout and
        // taking this object's layer.
        GameObject emptyPanel = GameTools.AddChild(transform, prefab);
        UserHomeEmptyCtr userCtr = emptyPanel.GetComponent<UserHomeEmptyCtr>();
        if (userCtr != null)
        {
            userCtr.mContent.text = "还没有绑定过玩具喔";
            userCtr.mBtnTitle.text = "去绑定玩具";
            // The click is forwarded to the panel's own OnToyClick handler.
            userCtr.mGoToy.onClick.AddListener(() =>
            {
                userCtr.OnToyClick();
            });
        }
    }

    private void Update()
    {
    }
}
