// The Movie and H5Game scenes, the history tabs of User Home, and the prefabs of their lists and dialogs, of Main's IP carousel and SKU bar and of the scroller demos.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        static partial void Media()
        {
            // As the scenes hold them: the side list beside a wide web view, the episodes below it; the list
            // button, the toy button and the download picture hidden until the code shows them.
            Engine.Scenes["Movie"] = () =>
            {
                var movie = Canvas(typeof(PlayMovieCtrl), "MoviePlayingCtrl").GetComponentInChildren<PlayMovieCtrl>();
                movie.vScroller._direction = MisaFen.UI.Scroller.Arrangement.Vertical;
                movie.vScroller.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 600);
                movie.hScroller.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 130);
                Hide(movie.mShowListButton, movie.mShowListImage, movie.mNewToyButton);
            };
            Engine.Scenes["H5Game"] = () =>
            {
                var game = Canvas(typeof(GameCtrl), "GamePlayingCtrl").GetComponentInChildren<GameCtrl>();
                game.gameListScroller._direction = MisaFen.UI.Scroller.Arrangement.Vertical;
                game.gameListScroller.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 600);
                Hide(game.mShowListButton, game.mShowListImage, game.mNewToyButton, game.mBgImage);
            };

            Prefab("Prefabs/RelatedItem", typeof(RelatedItem));
            Prefab("Prefabs/MovieSetsItem", typeof(MovieSetsItem));
            Prefab("Prefabs/RecommandItem", typeof(RecommandItem));
            Prefab("Prefabs/MainIPItem", typeof(MainIPItem));
            Prefab("Prefabs/MainSKUItem", typeof(MainSKUItem));
            Prefab("Prefabs/IPZoomItem", typeof(IPZoomItem));
            Prefab("Prefabs/ENTCommonItem", typeof(ENTCommonItem));
            Prefab("Prefabs/ENTCommonHead", typeof(ENTCommonHead), MisaFen.UI.ScrollItem.ItemType.Header);
            Prefab("Prefabs/ENTRecentItem", typeof(ENTRecentItem), MisaFen.UI.ScrollItem.ItemType.Header1);
            // The scroller demos (MisaFen.UI.Demo).
            Prefab("Prefabs/ScrollHeader", typeof(MyHeaderScrollItem), MisaFen.UI.ScrollItem.ItemType.Header);
            Prefab("Prefabs/ScrollItem", typeof(MyScrollItem));
            Prefab("Prefabs/ScrollItem2", typeof(MyScrollItem));
            Prefab("Prefabs/CardItem", typeof(MisaFen.UI.MyCardItem));
            // The dialog's alert hands the IP name and the zone to the view through the same two Texts.
            if (Resources.Load<GameObject>("Prefabs/RecommandDialogView").GetComponent("RecommandDialogView") == null)
            {
                var view = (RecommandDialogView)Prefab("Prefabs/RecommandDialogView", typeof(RecommandDialogView));
                var alert = (RecommandDialogAlert)Prefab("Prefabs/RecommandDialogView", typeof(RecommandDialogAlert));
                Object.DestroyImmediate(alert.texTitle.gameObject);
                Object.DestroyImmediate(alert.texContent.gameObject);
                alert.texTitle = view.mSourceText;
                alert.texContent = view.mGetIndexValueText;
                view.mGetIndexValueText.gameObject.SetActive(false);
            }
        }

        static void Hide(params Component[] parts)
        {
            foreach (Component c in parts)
                c.gameObject.SetActive(false);
        }
    }
}
