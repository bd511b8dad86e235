/*
 * Loads the battle ranking for a user, trims it to the top three plus the user's own entry, and
 * binds the result to a scroller. SetShow slides the panel in or out horizontally with a 0.8 s
 * tween.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using DG.Tweening;
public class MainPKRankCtrl : MonoBehaviour {
    public GameObject mCanvasRt;

    public Scroller mScroller;
    MainPKRangAdapter mAdapter = new MainPKRangAdapter();


	void Start () {
		
	}
	
    void Update () {
		
	}

    public void LoadData(int userId)
    {
        BattleToyModel.GetTopList(-1, userId, (code, list, error) =>
        {
            mAdapter.setData(FilterData(list.list, userId));
            if (mScroller != null)
            {
                mScroller.SetAdapter(mAdapter);
            }

        });

    }

    public void SetShow(bool show)
    {
        RectTransform canvasRect = mCanvasRt.GetComponent<RectTransform>();
        RectTransform selfRect = gameObject.GetComponent<RectTransform>();
        if (!show)
        {
            // The hidden x is minus half the canvas width minus the panel width. With a 1920
            // canvas and a 300 panel that is -1260, against -900 when shown.
            selfRect.DOLocalMoveX(-canvasRect.rect.width / 2 - selfRect.rect.width, 0.8f);
        }
        else
        {
            selfRect.DOLocalMoveX(-canvasRect.rect.width / 2 + 60, 0.8f);

        }
    }

    //过滤数据：排行榜显示前3名和自己
    private static List<BattleRankBean> FilterData(List<BattleRankBean> list,int userId)
    {
        // Keeps the first three entries. If the user is not among them, it scans on and appends
        // the user's entry when found. For user ids 5,8,2,9,7 and user 7 the result is 5,8,2,7;
        // for user 8 it is 5,8,2.
        List<BattleRankBean> rankList=new List<BattleRankBean>();
        bool isAdd = false;
        for(int i=0; i <list.Count; i++)
        {
            BattleRankBean data=list[i];
            if (i < 3)
            { 
                rankList.Add(data);
                if(data.userId==userId)
                {
                    isAdd = true;
                }
                
            }
            else
            {
                if (isAdd)
                {
                    break;
                }
                else if (data.userId == userId)
                {
                    rankList.Add(data);
                    break;
                }
            }

        }

        return rankList;
    }
}
