/*
 * Loads the current user's game play history once, when the component starts, and hands it to
 * HisGameScrollAdapter for the scroller. If the server returns an empty list, it adds an
 * empty-state panel instead, and that panel's button leads to the game zone.
 */
using UnityEngine;
using System.Collections.Generic;
using MisaFen.UI;
using AssemblyCSharp;

public class GameHisCtrl : MonoBehaviour
{
    public Scroller hScroller;
    HisGameScrollAdapter adapter = new HisGameScrollAdapter();
    List<ENTGameBean> mList = new List<ENTGameBean>();

    void Start()
    {
        LoadData();
    }


    void Update()
    {

    }


    void LoadData()
    {
        // With no saved "userId", PlayerPrefs returns 0, and that 0 is sent as the user id.
        int userId = PlayerPrefs.GetInt("userId");

        // Requests page 1 with up to 500 entries, so only this single page is ever loaded.
        GameHistoryModel.GetGameHistory(userId, 1, 500, (List<ENTGameBean> listBean, ErrorBean errorBean) =>
        {
            // GameHistoryModel passes a null list on any failure, so a failed request leaves the
            // view unchanged.
            if (listBean == null)
            {
                return;
            }
            if (listBean.Count > 0)
            {
                mList = listBean;
                adapter.setData(mList);
                if (hScroller != null)
                {
                    hScroller.SetAdapter(adapter);
                }
            }
            else
            {
                // The placeholder prefab is instantiated under this object; its text and button
                // are set only if it carries UserHomeEmptyCtr.
                GameObject emptyPanel = Resources.Load("Prefabs/UserInfoEmptyPanle") as GameObject;
                GameObject emptyItem = GameTools.AddChild(transform, emptyPanel);
                UserHomeEmptyCtr userCtr = emptyItem.GetComponent<UserHomeEmptyCtr>();
                if (userCtr != null)
                {
                    userCtr.mContent.text = "还没有玩过游戏喔";
                    userCtr.mBtnTitle.text = "去玩游戏";
                    userCtr.mGoToy.onClick.AddListener(() =>
                    {
                        userCtr.OnGameClick();
                    });
                }
            }
        });
    }
}
