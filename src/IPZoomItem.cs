/*
 * Scroll item that shows a product icon. While the item is selected it shows a light whose alpha
 * ramps along a curve, and selection also swaps its background sprite.
 */
using UnityEngine;
using MisaFen.UI;
using UnityEngine.UI;
public class IPZoomItem : ScrollItem
{
    public Image mIcon;
    public Image mBgIcon;

    public Image mLight;
    public float alphaSpeed = .1f;

    public AnimationCurve mAlphaCurve = new AnimationCurve(
     new Keyframe(1, .4f),
     new Keyframe(1000, 1f)
     );
    private int time = 0;

    public override void initData<T>(T data)
    {
        if (data is Product)
        {
            mData = data;
            Product product = data as Product;
            // The first position is hidden rather than filled.
            if (_index == 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
                UnityImageLoader.ImageLoader.GetInstance().Display(mIcon, product.pic);
            }
        }

    }

    void Update()
    {
        if (_isSelected)
        {
            // Time grows by alphaSpeed*10000*deltaTime truncated to int. With 0.1 and a 0.016 s
            // frame that is 16 per frame, so it reaches the curve's last key at 1000 after about
            // 62 frames, taking alpha from 0.4 to 1. The counter is not reset when the item is
            // deselected.
            time += (int)(alphaSpeed * 10000 * Time.deltaTime);
            float curValue = mAlphaCurve.Evaluate(time);
            Color color = mLight.color;
            color.a = curValue;
            mLight.color = color;
        }
    }


    public override void OnSelected(bool selected)
    {
        base.OnSelected(selected);
        mLight.gameObject.SetActive(selected);
        if (selected)
        {
            mBgIcon.sprite = Resources.Load("UI/Main/main_ip_xuanzhong", typeof(Sprite)) as Sprite;
            return;
        }
        mBgIcon.sprite = Resources.Load("UI/Main/main_ip_select_ipbg", typeof(Sprite)) as Sprite;
    }
    public override void OnClick()
    {
        base.OnClick();
    }



}
