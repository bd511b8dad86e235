/*
 * Fills a ranking row with rank, nickname and soul power. The row's position decides whether it
 * shows a medal icon or a plain rank number.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

public class MainPKRankItem : ScrollItem
{
    public Image mIcon;
    public Text mRankText;
    public Text mNameText;
    public Text mSoulPowerText;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public override void initData<T>(T data)
    {
        if (data is BattleRankBean)
        {
            BattleRankBean rank = data as BattleRankBean;
            mRankText.text = rank.ranking.ToString();
            mNameText.text = rank.nickName;
            mSoulPowerText.text = rank.soulPower.ToString();

            // The number is hidden first and shown again only for rows past the third.
            mRankText.gameObject.SetActive(false);
            // Medals follow the row Index, not the ranking value. So a fourth row, such as a user
            // appended by MainPKRankCtrl's filter, shows its numeric rank.
            if (Index == 0)
            {
                mIcon.gameObject.SetActive(true );
                Texture2D loadText = Resources.Load("UI/Com/rankls_no1_icon") as Texture2D;
                // Each bind builds a new sprite over the whole loaded texture, with its pivot at
                // the bottom-left corner.
                mIcon.sprite = Sprite.Create(loadText, new Rect(0, 0, loadText.width, loadText.height), Vector2.zero);

            }
            else if (Index == 1)
            {
                mIcon.gameObject.SetActive(true );
                Texture2D loadText = Resources.Load("UI/Com/rankls_no2_icon") as Texture2D;
                mIcon.sprite = Sprite.Create(loadText, new Rect(0, 0, loadText.width, loadText.height), Vector2.zero);

            }
            else if (Index == 2)
            {
                mIcon.gameObject.SetActive(true );
                Texture2D loadText = Resources.Load("UI/Com/rankls_no3_icon") as Texture2D;
                mIcon.sprite = Sprite.Create(loadText, new Rect(0, 0, loadText.width, loadText.height), Vector2.zero);

            }
            else
            {
                mIcon.gameObject.SetActive(false );
                mRankText.gameObject.SetActive(true);
            }
        }
    }
}
