/*
 * Shows the user's cartoon watch history in a scroller, or an empty-state panel when there is
 * none. Start requests page 1 with up to 500 entries for the id stored under the "userId"
 * PlayerPrefs key, which reads as 0 when absent because no default is passed. A null list, which
 * the model passes on errors, leaves the view unchanged. An empty list instead instantiates the
 * Prefabs/UserInfoEmptyPanle resource under this object and sets its texts and button action.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using MisaFen.UI;
using UnityEngine;
using UnityEngine.Events;



public class MovieHisCtrl : MonoBehaviour {
    public Scroller hScroller;
    private List<MovieHistoryBean> mList;
    private HisMovieScrollAdapter adapter=new HisMovieScrollAdapter();

    // Use this for initialization
    void Start () {
        int userId = PlayerPrefs.GetInt("userId");
        MovieHistoryModel.GetMovieHistory(userId, 1, 500, (List<MovieHistoryBean> listBean, ErrorBean errorBean) => {              
            if (listBean == null)
            {
                return;
            }
            if (listBean.Count > 0)
            {
               
                mList = listBean;
                adapter.setData(listBean);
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
                    // The message says no cartoons have been watched yet, and the button title
                    // invites the user to watch one. The button calls the panel's OnMovieClick.
                    userCtr.mContent.text = "还没有看过动画片喔";
                    userCtr.mBtnTitle.text = "去看精彩动画片";
                    userCtr.mGoToy.onClick.AddListener(() => {
                        userCtr.OnMovieClick();
                    });
                }
                    
            }
        });
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
