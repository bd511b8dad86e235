/*
 * Shows the user's play-video history. HisPlayingMovieScrollAdapter binds PlayingMovieHistoryBean
 * records to items built from the Prefabs/ENTCommonItem resource, at a fixed 100 by 60 size.
 * PlayingMovieHistoryBean holds one history record as the server returns it. On Start,
 * PlayingMovieHisCtrl requests page 1 with up to 100 entries. A non-empty list fills the scroller,
 * while an empty list adds the shared empty-state panel, whose button calls OnPlayingMovieClick. A
 * null list, passed on errors, changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using MisaFen.UI;
using AssemblyCSharp;
using UnityEngine.Events;

public class HisPlayingMovieScrollAdapter:BaseScrollAdapter<PlayingMovieHistoryBean>
{
    public HisPlayingMovieScrollAdapter() : base() { }
    /// <summary>
    /// This overload hands a Scroller to the base adapter; the controller below uses the
    /// parameterless one.
    /// </summary>
    public HisPlayingMovieScrollAdapter(Scroller scroller) : base(scroller) { }

    public override  void onBindItem(ScrollItem item, int index)
    {
        PlayingMovieHistoryBean bean = _data[index];
        item.initData(bean);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject go = (GameObject)Resources.Load("Prefabs/ENTCommonItem");
        ScrollItem item = GameTools.AddChild(parent,go).GetComponent<ScrollItem>();
        return item;
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(100, 60);
    }
}

public class PlayingMovieHistoryBean : BaseBean
{
    public int id;
    public int albumId;
    public long watchTime;
    public int ownerId;
    public int setsNo;
    public long createTime;
    public string name;
    public string pics;
    public string cover;
    public int sets;
    public int videoId;
    public bool isRecommend;
}

public class PlayingMovieHisCtrl : MonoBehaviour
{
    public MisaFen.UI.Scroller hScroller;
    private List<PlayingMovieHistoryBean> mList;
    private HisPlayingMovieScrollAdapter adapter = new HisPlayingMovieScrollAdapter();
    public GameObject mEmpty;
	// Use this for initialization
	void Start ()
    {
        loadData();
    }

    void loadData()
    {
        // With no stored "userId" this requests history for id 0, because no default is given.
        int userId = PlayerPrefs.GetInt("userId");
        PlayingMovieHistoryModel.GetPlayVideoHistory(userId, 1, 100, (List<PlayingMovieHistoryBean> list, ErrorBean errorBean) => {
            if (list == null)
            {
                return;
            }
            if (list.Count > 0)
            {
                // mList keeps the received list, the same instance that is handed to setData.
                mList = list;
                adapter.setData(mList);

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
                    // The message says no play videos have been watched yet, and the button title
                    // invites the user to watch one.
                    userCtr.mContent.text = "还没有看过玩法视频喔";
                    userCtr.mBtnTitle.text = "去看玩法视频";
                    userCtr.mGoToy.onClick.AddListener(() =>
                    {
                        userCtr.OnPlayingMovieClick();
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
