/*
 * Shows a ranking list in one Scroller that switches between world rankings, regional rankings and
 * the user's own position. Start reads the user id, requests the region code and loads the world
 * list. The tab and toggle methods set mIsRegionRankSelected and mIsShowUserRank before loading.
 * Each response callback checks those flags again and drops its result if the mode has changed
 * meanwhile, so a late world reply cannot replace a regional list. All modes share one adapter,
 * which is refilled and reattached on each load.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using AssemblyCSharp;

public class BattleRankingCtrl : MonoBehaviour
{
    public Scroller mScroller;
    public Text mWorldRanking;         // 全球排行
    public Text mRegionRanking;        // 地区排行
    public Text mUserRanking;          // 看我排行
    public Image mWorldRankBg;         // 全球排行背景
    public Image mRegionRankBg;        // 地区排行背景
    /// <summary>
    /// Zero until GetRegionInfo's callback succeeds, so a regional request before then sends 0.
    /// </summary>
    int mRegionCode;                   // 地区编码
    bool mIsRegionRankSelected;        // 是否选择了地区排行
    bool mIsShowUserRank;              // 是否显示个人排行
    /// <summary>
    /// Set only by ShowMyRanking and cleared on every load path, early returns included, so the
    /// toggle ignores taps while a request is pending.
    /// </summary>
    bool mIsLoading;                   // 是否正在加载数据
    BattlePKRankAdapter mAdapter = new BattlePKRankAdapter();
    int mUserId = -1;
    // Use this for initialization
    void Start()
    {
        mUserId = getCurrentUserId();
        GetRegionInfo();
        LoadWorldRankingData();
    }
    
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 获取用户Id
    /// </summary>
    /// <returns></returns>
    int  getCurrentUserId(){
        return PlayerPrefs.GetInt("userId", -1);
    }
    /// <summary>
    /// 加载全球陀螺排行数据
    /// </summary>
    public void LoadWorldRankingData() {
        // With no stored user id nothing is requested, and the loading flag is cleared so
        // ShowMyRanking stays usable.
        if (mUserId == -1) {
            mIsLoading = false;
            return;
        }
        // -1 as the first argument requests the world list; the regional loader passes mRegionCode
        // instead.
        BattleToyModel.GetTopList(-1, mUserId, delegate (int code, ListBean<BattleRankBean> list, ErrorBean error) {
            // The reply is dropped if the user has switched to the regional tab or to the personal
            // view since the request.
            if (list == null || mIsRegionRankSelected || mIsShowUserRank) {
                mIsLoading = false;
                return;
            }
            if (mAdapter == null) {
                mAdapter = new BattlePKRankAdapter();
            }
            mAdapter.setData(list.list);
            if (mScroller != null) {
                mScroller.SetAdapter(mAdapter);
                mScroller.Refresh();
            }
            mIsLoading = false;
        });
    }
    /// <summary>
    /// 加载地区排行数据
    /// </summary>
    public void LoadRegionRankingData() {
        if (mUserId == -1)
        {
            mIsLoading = false;
            return;
        }
        BattleToyModel.GetTopList(mRegionCode, mUserId, delegate (int code, ListBean<BattleRankBean> list, ErrorBean error) {
            // Mirror of the world check: the reply is kept only while the regional tab is selected
            // and the personal view is off.
            if (list == null || !mIsRegionRankSelected || mIsShowUserRank) {
                mIsLoading = false;
                return;
            }
            if (mAdapter == null) {
                mAdapter = new BattlePKRankAdapter();
            }
            mAdapter.setData(list.list);
            if (mScroller != null) {
                mScroller.SetAdapter(mAdapter);
                mScroller.Refresh();
            }
            mIsLoading = false;
        });
    }
    /// <summary>
    /// 为了拿到地区的编码
    /// </summary>
    void GetRegionInfo() {
        if (mUserId == -1) {
            return;
        }
        BattleToyModel.GetRegionInfo(mUserId, delegate (int regionCode, string regionName, ErrorBean error) {
            // On error mRegionCode keeps its previous value.
            if (error == null) {
                mRegionCode = regionCode;
            }
        });
    }
    /// <summary>
    /// 显示世界排行
    /// </summary>
    public void ShowWorldRanking() {
        // Acts only when switching away from the regional tab; tapping the world tab while already
        // on it, even in personal view, does nothing and plays no sound.
        if (!mIsRegionRankSelected) {
            return;
        }
        mIsRegionRankSelected = false;
        mIsShowUserRank = false;
        // Changing tabs always returns to the top list, so the toggle label is reset.
        mUserRanking.text = "看我的排行";
        LoadWorldRankingData();
        mWorldRanking.fontSize = 24;
        mWorldRanking.color = Color.black;
        mWorldRankBg.sprite = Resources.Load("UI/PK/pk_tab_white", typeof(Sprite)) as Sprite;
        mRegionRanking.fontSize = 22;
        mRegionRanking.color = Color.white;
        mRegionRankBg.sprite = Resources.Load("UI/PK/pk_tab_blue", typeof(Sprite)) as Sprite;
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button001"), false);
    }
    /// <summary>
    /// 显示区域排行
    /// </summary>
    public void ShowRegionRanking() {
        // The click sound plays before the guard, so it plays even when this tab is already
        // selected.
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button001"), false);
        if (mIsRegionRankSelected) {
            return;
        }
        mIsRegionRankSelected = true;
        mIsShowUserRank = false;
        mUserRanking.text = "看我的排行";
        LoadRegionRankingData();
        mWorldRanking.fontSize = 22;
        mWorldRanking.color = Color.white;

        Texture2D texture = Resources.Load("UI/PK/pk_tab_blue") as Texture2D;
        // Builds this background from the texture with a full-size rect and a bottom-left pivot,
        // while the other tab sprites are loaded as sprites directly.
        mWorldRankBg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        mRegionRanking.fontSize = 24;
        mRegionRanking.color = Color.black;
        mRegionRankBg.sprite = Resources.Load("UI/PK/pk_tab_white", typeof(Sprite)) as Sprite;
    }
    /// <summary>
    /// 显示我的排行
    /// </summary>
    public void ShowMyRanking() {
        if (mIsLoading) {
            return;
        }
        mIsLoading = true;
        // From the personal view it goes back to the selected tab's top list; otherwise it
        // switches to the personal view.
        if (mIsShowUserRank) {
            mUserRanking.text = "看我的排行";
            mIsShowUserRank = false;
            if (mIsRegionRankSelected) {
                LoadRegionRankingData();
            } else {
                LoadWorldRankingData();
            }
        } else {
            mUserRanking.text = "看最强玩家";
            mIsShowUserRank = true;
            LoadMyRanking();
        }
    }
    /// <summary>
    /// 加载我的数据
    /// </summary>
    private void LoadMyRanking() {
        int code = -1;
        // -1 asks for the user's world position; the region code is sent only on the regional tab.
        if (mIsRegionRankSelected) {
            code = mRegionCode;
        }
        BattleToyModel.GetMyList(mUserId, code, delegate (ListBean<BattleRankBean> list, ErrorBean error) {
            // A missing or empty list, or a toggle back before the reply arrives, leaves the
            // current list in place.
            if (list == null || list.list == null || list.list.Count < 1 || !mIsShowUserRank) {
                mIsLoading = false;
                return;
            }
            if (mAdapter == null) {
                mAdapter = new BattlePKRankAdapter();
            }
            mAdapter.setData(list.list);
            if (mScroller != null) {

                mScroller.SetAdapter(mAdapter);
                mScroller.Refresh();

                if (mIsShowUserRank) {
                    // Scrolls to the first row whose userId matches the current user; a user in
                    // the fifth row gives MoveTo(4).
                    for (int i = 0; i <list.list.Count; i++){
                        var current = list.list[i];
                        if (current.userId == mUserId){
                            mScroller.MoveTo(i);                        
                            break;
                        }
                    }
                }
            }
            mIsLoading = false;
        });
    }
}
