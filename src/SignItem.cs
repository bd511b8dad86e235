/*
 * Fills one sign-in reward cell from a SignReward. The icon comes from the reward's picture; the
 * day label, amount, signed marks, next-day highlight and background frame all come from its first
 * item.
 */
using UnityEngine;
using MisaFen.UI;
using UnityEngine.UI;

using UnityImageLoader;

public class SignItem : ScrollItem
{
    public Image backImage;
    public Image bgImage;
    public Text dayText;
    public Text countText;
    public Image iconImage;
    public Image markImage;
    public Image coverImage;
    public override void initData<T>(T data)
    {
        // Data of any other type leaves the cell untouched.
        if (data is SignReward) {
            SignReward conf = data as SignReward;
            ImageLoader.GetInstance().Display(iconImage, conf.pic);
            // Only items[0] is read, so the reward must carry at least one item.
            dayText.text = conf.items[0].dayName;
            countText.text = "x" + conf.items[0].amount;
            bool isHaveSign = conf.items[0].isSigned;
            // A signed day shows both the mark and the cover image; an unsigned day hides both.
            markImage.gameObject.SetActive(isHaveSign);
            coverImage.gameObject.SetActive(isHaveSign);
            backImage.gameObject.SetActive(conf.items[0].isNextDay);
            // The last, first and fourth background types each get their own frame; every other
            // type uses the "two" frame.
            if (conf.items[0].signBgType == SignBgImageType.signBgImageLastType) {
                bgImage.sprite = Resources.Load("UI/Sign/sign_six_dikuang", typeof(Sprite)) as Sprite;
            } else if (conf.items[0].signBgType == SignBgImageType.signBgImageFirstType) {
                bgImage.sprite = Resources.Load("UI/Sign/sign_one_dikuang", typeof(Sprite)) as Sprite;
            } else if (conf.items[0].signBgType == SignBgImageType.signBgImageFourthType) {
                bgImage.sprite = Resources.Load("UI/Sign/sign_four_dikuang", typeof(Sprite)) as Sprite;
            } else {
                bgImage.sprite = Resources.Load("UI/Sign/sign_two_dikuang", typeof(Sprite)) as Sprite;
            }
        }
    }
}
