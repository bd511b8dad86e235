/*
 * Shows recognition candidates in a scrolling list and forwards the user's choices to the main
 * page. On Start it builds an adapter for mRecScroller. It feeds the adapter mARResultList's items
 * only when both the wrapper and its list exist, and attaches it only if a scroller is assigned.
 * The buttons either play a sound and message the MainPageCtr object by method name, or destroy
 * this view.
 */
using UnityEngine;
using MisaFen.UI;

public class ARPredictToyView : MonoBehaviour
{

    public Scroller mRecScroller;   //滚动推荐图片
    public ARListBean<ARResultBean> mARResultList;

    private ARPredictToyAdapter mARAdapter;

    // Use this for initialization
    void Start()
    {

        SetupData();
    }

    private void SetupData()
    {
        mARAdapter = new ARPredictToyAdapter(mRecScroller);

        if (mARResultList != null && mARResultList.list != null)
        {
            mARAdapter.setData(mARResultList.list);
        }

        if (mRecScroller != null)
        {
            mRecScroller.SetAdapter(mARAdapter);
        }
    }


    /// <summary>
    /// 没有匹配玩具，去扫码
    /// </summary>
    public void OtherClick()
    {
        //播放声效 SoundEff
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/ErrorCorrectionTryOtherToy"), false);
        //调用识别玩具的方法
        var mainPage = GameObject.Find("MainPageCtr");
        // SendMessage calls the named method on the MainPageCtr object by name, so that method
        // name has to stay in step with the receiver.
        mainPage.SendMessage("OtherClickFromPredict");
    }

    //退出界面
    public void Dismiss()
    {
        Destroy(gameObject);
    }

    private void JumpToScan()
    {
        var mainPage = GameObject.Find("MainPageCtr");
        mainPage.SendMessage("JumpToScan");
    }


    // Update is called once per frame
    void Update()
    {

    }
}
