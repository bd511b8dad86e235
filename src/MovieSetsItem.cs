/*
 * A scroll-list cell for one set of a movie. It shows the set's picture and name and tells
 * MoviePlayingCtrl to switch sets when clicked. A static index shared by all cells holds which set
 * is playing, and selecting a cell updates that index.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

public class MovieSetsItem : ScrollItem
{
    public RawImage iconImage;
    public Text nameTitle;
    public Image bgImage;

    //播放中的标识
    public Image playingImage;

    private PlayMovieSetsBean mTempMovieSetsBean;
    /// <summary>
    /// Shared by every MovieSetsItem, so it holds the index of the one set now playing, not a
    /// per-cell value.
    /// </summary>
    static private int mSetsIndex;

    public override void initData<T>(T data){
        if (data is PlayMovieSetsBean)
        {
            PlayMovieSetsBean  bean = (data as PlayMovieSetsBean);
            //方便返回实体
            UnityImageLoader.ImageLoader.GetInstance().Display(iconImage, bean.pics.url + bean.pics.def);
            nameTitle.text = bean.name;
            mTempMovieSetsBean = bean;
        }
    }
    
    public override void OnClick(){
        GameObject ctrlObj = GameObject.Find("MoviePlayingCtrl");
        // Clicking the set that is already playing sends nothing, so the same set is not
        // restarted.
        if (mTempMovieSetsBean != null && mSetsIndex != _index)
        {
            mSetsIndex = _index;
            ctrlObj.SendMessage("SwitchSets", mTempMovieSetsBean);
        }
        base.OnClick();
    }

    public override void OnSelected(bool selected)
    {
        base.OnSelected(selected);
        playingImage.gameObject.SetActive(selected);
        // Selecting a cell marks it as playing, so a later click on it does not resend SwitchSets.
        if (selected) mSetsIndex = _index;

    }

}
