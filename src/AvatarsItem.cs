/*
 * Makes one avatar cell in a scrolling picker. initData loads the cell's image from the Avatars
 * url and records the cell's resting local position. Selecting the cell plays a click sound, swaps
 * in the highlighted background and raises the cell 20 units. It then passes the url to the
 * UserHomeCtr object, and deselecting restores the plain background and the resting position.
 */
using MisaFen.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityImageLoader;

public class AvatarsItem : ScrollItem
{
    public Image mImageBg = null;
    public Image mAvatars = null;
    private Vector2 mOriginPos;

    public override void initData<T>(T data)
    {
        // The resting position is captured here, so initData must run before any selection;
        // otherwise OnSelected offsets from and restores to Vector2.zero.
        mOriginPos = transform.localPosition;
        if (data is Avatars)
        {
            Avatars bean = data as Avatars;
            ImageLoader.GetInstance().Display(mAvatars, bean.url);
        }
        this.mData = data;
    }

    public override void OnClick()
    {
        base.OnClick();
    }

    public override void OnSelected(bool selected)
    {
        base.OnSelected(selected);
        if (selected)
        {
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button002"));
            mImageBg.sprite = Resources.Load("UI/User/person_information_touxiang_select", typeof(Sprite)) as Sprite;
            // Moves the cell up from the recorded origin rather than from its current position, so
            // repeated selections never stack: an origin y of 100 always gives 120.
            transform.localPosition = new Vector2(mOriginPos.x, mOriginPos.y + 20);
            Avatars bean = mData as Avatars;
            UploadHead(bean.url);
        }
        else
        {
            mImageBg.sprite = Resources.Load("UI/User/person_information_touxiang_changtai", typeof(Sprite)) as Sprite;
            transform.localPosition = mOriginPos;
        }
    }

    private void UploadHead(string url)
    {
        // Find only returns an active object with exactly this name; SendMessage then calls
        // SetHead with the url on each of its components.
        GameObject userHome = GameObject.Find("UserHomeCtr");
        userHome.SendMessage("SetHead", url);
    }
}
