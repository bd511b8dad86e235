/*
 * Fills one row of a battle ranking list from a BattleRankBean. In the first three rows (Index 0
 * to 2), a medal sprite loaded from Resources replaces the number when the bean's ranking equals
 * that row's position (1, 2 or 3). Otherwise the ranking is shown as text. The row whose userId
 * matches the one stored in PlayerPrefs gets a tinted background and yellowish text, and every
 * other row gets a clear background and white text. The name, power sum and avatar are filled in
 * last.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattlePKRankItem : MisaFen.UI.ScrollItem
{
    /// <summary>
    /// Medal image for the top three rows, shown in place of mRanking; each branch below activates
    /// exactly one of the two.
    /// </summary>
    public Image mRankBg;
    public Text mRanking;
    public Image mPlayerIcon;
    public Text mPlayerName;
    public Text mPower;
    public Text mPowerSum;

    public RectTransform mPowerNameRect;
    public RectTransform mSymbolRect;
    public RectTransform mPowerSumRect;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Ignores any data that is not a BattleRankBean. Index is this item's row position and ranking
    /// is the rank from the data, and both must agree before the medal is shown. For example, Index
    /// 0 with ranking 5 falls to the else branch and shows the text "5".
    /// </summary>
    public override void initData<T>(T data)
    {
        if (data is BattleRankBean)
        {
            BattleRankBean mBattleRankBean = (data as BattleRankBean);
            switch (Index)
            {
                case 0:
                    if (mBattleRankBean.ranking == 1)
                    {
                        // Each branch sets the active state of both the medal and the number, so
                        // whatever an earlier call left on this item is overwritten.
                        mRankBg.gameObject.SetActive(true);
                        mRanking.gameObject.SetActive(false);
                        mRankBg.sprite = Resources.Load("UI/PK/pk_rank_no1_icon", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        mRankBg.gameObject.SetActive(false);
                        mRanking.gameObject.SetActive(true);
                        mRanking.text = mBattleRankBean.ranking.ToString();
                    }
                    break;
                case 1:
                    if (mBattleRankBean.ranking == 2)
                    {
                         mRankBg.gameObject.SetActive(true);
                        mRanking.gameObject.SetActive(false);
                        mRankBg.sprite = Resources.Load("UI/PK/pk_rank_no2_icon", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        mRankBg.gameObject.SetActive(false);
                        mRanking.gameObject.SetActive(true);
                        mRanking.text = mBattleRankBean.ranking.ToString();
                    }
                    break;
                case 2:
                    if (mBattleRankBean.ranking == 3)
                    {
                        mRankBg.gameObject.SetActive(true);
                        mRanking.gameObject.SetActive(false);
                        mRankBg.sprite = Resources.Load("UI/PK/pk_rank_no3_icon", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        mRankBg.gameObject.SetActive(false);
                        mRanking.gameObject.SetActive(true);
                        mRanking.text = mBattleRankBean.ranking.ToString();
                    }
                    break;
                default:
                    mRankBg.gameObject.SetActive(false);
                    mRanking.gameObject.SetActive(true);
                    mRanking.text = mBattleRankBean.ranking.ToString();
                    break;
            }

            // Falls back to -1 when no userId is stored, so no row is highlighted unless a bean
            // also carries -1.
            int userId = PlayerPrefs.GetInt("userId", -1);
            Image mItemBg = this.GetComponent<Image>();
            Text rankingText = null;
            if (mRanking != null)
            {
                 rankingText = mRanking.gameObject.GetComponent<Text>();
            }

            // Rankings of 100 or more use font size 14, and 1 to 99 use 26. For example, ranking
            // 123 gets 14.
            if (mBattleRankBean.ranking > 99)
            {
                rankingText.fontSize = 14;
            }
            else
            {
                rankingText.fontSize = 26;
            }

            Text nameText = mPlayerName.gameObject.GetComponent<Text>();
            Text powerText = mPower.gameObject.GetComponent<Text>();

            // Highlights the current user's own row.
            if (userId == mBattleRankBean.userId)
            {
                // Channel values 0, 151 and 221 are divided by 255 to get Unity's 0–1 range, with
                // alpha 0.6 for a translucent background.
                mItemBg.color = new Color(0, 151 / 255f, 221 / 255f, 0.6f);
                if (rankingText != null)
                {
                    rankingText.color = new Color(255 / 255f, 249 / 255f, 147 / 255f, 1);
                }

                nameText.color = new Color(255 / 255f, 249 / 255f, 147 / 255f, 1);
                powerText.color = new Color(255 / 255f, 249 / 255f, 147 / 255f, 1);
            }
            else
            {
                // Color.clear is fully transparent, so other rows show no background tint.
                mItemBg.color = Color.clear;
                if (rankingText != null)
                {
                    rankingText.color = new Color(1f, 1f, 1f, 1);
                }
                nameText.color = new Color(1f, 1f, 1f, 1);
                powerText.color = new Color(1f, 1f, 1f, 1);
            }

            mPlayerName.text = mBattleRankBean.nickName;
            // mPowerSum receives soulPower. mPower is only recolored above and its text is not set
            // here.
            mPowerSum.text = mBattleRankBean.soulPower.ToString();

             // Hands the avatar URL to the image loader singleton, which fills mPlayerIcon.
             UnityImageLoader.ImageLoader.GetInstance().Display(mPlayerIcon, mBattleRankBean.avatarUrl);
        }
    }
}
