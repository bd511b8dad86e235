/*
 * Demo card that shows its data index as text, turns grey when not selected and forwards its
 * Button click to CardItem's click handling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MisaFen.UI
{
public class MyCardItem : CardItem
    {
        Button uButton;
        RawImage  rawImage;
        public Text text;
        protected override void OnStart()
        {  
            rawImage = this.GetComponent<RawImage>();
            uButton = this.GetComponent<Button>();
            uButton.onClick.AddListener(OnClickButton);
        }

        private void OnClickButton()
        {
            OnClickItem();
        }

        public override void OnSelected()
        {
            SetSelectedState(true);
        }

        public override void SetSelectedState(bool selected)
        {
            // Fetched here as well because CardScroller sets the selected state right after taking
            // a card from the pool, which can happen before Start has run.
            if (rawImage == null)
                rawImage = this.GetComponent<RawImage>();

            rawImage.color = selected ? Color.white : Color.gray;
        }

        public override void InitData<T>(T data)
        {
            text.text = Index.ToString();
        }
    }
}
