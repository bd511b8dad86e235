/*
 * Shows a dialog of hot recommendations when the requested content for a source is missing. Start
 * reads the source kind from a text field and sets the title. LoadData then fetches the matching
 * list into one shared Scroller through one of three adapters. The first item of the loaded list
 * is kept, and Dismiss and moreButtonClick forward to the movie or game playing controller by
 * SendMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using AssemblyCSharp;

public class RecommandDialogView : MonoBehaviour
{
    public Text mTitleText;
    public Text mSourceText;
    public Text mGetIndexValueText;
    public Scroller mRecScroller;

    HotRecommandVideoAdapter mVideoAdapter;
    HotRecommandToyMovieAdapter mToyMovieAdapter;
    HotRecommandGameAdapter mGameAdapter;

    /// <summary>
    /// The values 0, 1 and 2 match the strings read from mGetIndexValueText.
    /// </summary>
    enum fromType
    {
        fromMovie = 0,
        fromToyMovie,
        fromGame
    }

    fromType type;
    ENTVideoAlbumDtoBean mVideoAlbumBean;
    ENTToyMovieDtoBean mToyMovieBean;
    ENTGameDtoBean mGameBean;

    void Start()
    {
        // The adapters are built before LoadData so that the asynchronous callbacks can fill them.
        mVideoAdapter = new HotRecommandVideoAdapter(mRecScroller);
        mToyMovieAdapter = new HotRecommandToyMovieAdapter(mRecScroller);
        mGameAdapter = new HotRecommandGameAdapter(mRecScroller);

        // Any other text leaves type at its default, fromMovie, and the title unchanged.
        if (mGetIndexValueText.text == "0")
        {
            type = fromType.fromMovie;
            mTitleText.text = "哎呦, " + mSourceText.text + "的动画还没有呀,\n上面这些动画你喜欢吗 ?";
        }
        else if (mGetIndexValueText.text == "1")
        {
            type = fromType.fromToyMovie;
            mTitleText.text = "哎呦, " + mSourceText.text + "的玩法视频还没有呀,\n上面这些你喜欢吗 ?";
        }
        else if (mGetIndexValueText.text == "2")
        {
            type = fromType.fromGame;
            mTitleText.text = "哎呦, " + mSourceText.text + "的游戏还没有呀,\n上面这些游戏你喜欢吗 ?";
        }
        // The source text has been copied into the title, so its own field is hidden.
        mSourceText.gameObject.SetActive(false);
        LoadData();
    }

    public void moreButtonClick()
    {
        // Movie and toy-movie sources share MoviePlayingCtrl, while games go to GamePlayingCtrl.
        if (type == fromType.fromMovie || type == fromType.fromToyMovie)
        {
            GameObject moviePlayingCtrl = GameObject.Find("MoviePlayingCtrl");
            moviePlayingCtrl.SendMessage("MoreButtonClickMessage");
        }
        else
        {
            GameObject movieGameCtrl = GameObject.Find("GamePlayingCtrl");
            movieGameCtrl.SendMessage("MoreButtonClickMessage");
        }
    }

    public void Dismiss()
    {
        // Passes the first item of the loaded list, which stays null if the request failed or
        // returned nothing.
        if (type == fromType.fromMovie)
        {
            GameObject moviePlayingCtrl = GameObject.Find("MoviePlayingCtrl");
            moviePlayingCtrl.SendMessage("DismissVideoMessage", mVideoAlbumBean);
        }
        else if (type == fromType.fromToyMovie)
        {
            GameObject moviePlayingCtrl = GameObject.Find("MoviePlayingCtrl");
            moviePlayingCtrl.SendMessage("DismissToyMovieMessage", mToyMovieBean);
        }
        else
        {
            GameObject movieGameCtrl = GameObject.Find("GamePlayingCtrl");
            movieGameCtrl.SendMessage("DismissMessage", mGameBean);
        }
    }

    void LoadData()
    {
        if (type == fromType.fromMovie)
        {
            // The callback fills the adapter and attaches it to the scroller only for a non-empty
            // list; errorBean is not read.
            HotRecommandModel.GetHotRecordAlbumVideo ((listBean, errorBean) => {
                if(listBean != null && listBean.list.Count > 0){
                    mVideoAlbumBean = listBean.list[0];
                    mVideoAdapter.setData(listBean.list);
                    
                    if(mRecScroller != null){
                        mRecScroller.SetAdapter(mVideoAdapter);
                    }
                }
            });
        }
        // The three checks are exclusive, so exactly one request is made.
        if(type == fromType.fromToyMovie)
        {
            HotRecommandModel.GetHotRecordPlayVideo ((listBean, errorBean) => {
                if(listBean != null && listBean.list.Count > 0){
                    mToyMovieBean = listBean.list[0];
                    mToyMovieAdapter.setData(listBean.list);
                    
                    if(mRecScroller != null){
                        mRecScroller.SetAdapter(mToyMovieAdapter);
                    }
                }
            });
        }
        if(type == fromType.fromGame)
        {
            HotRecommandModel.GetHotRecordGame ((listBean, errorBean) => {
                if(listBean != null && listBean.list.Count > 0){
                    mGameBean = listBean.list[0];
                    mGameAdapter.setData(listBean.list);

                    if(mRecScroller != null){
                        mRecScroller.SetAdapter(mGameAdapter);
                    }
                }
            });
        }
    }
}
