// The Movie and H5Game scenes, the history tabs of User Home, and the prefabs of their lists and dialogs, of Main's IP carousel and of the scroller demos.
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

            Engine.Prefabs["RelatedItem"] = go => go.AddComponent<RelatedItem>();
            Engine.Prefabs["MovieSetsItem"] = go => go.AddComponent<MovieSetsItem>();
            Engine.Prefabs["RecommandItem"] = go => go.AddComponent<RecommandItem>();
            Engine.Prefabs["MainIPItem"] = go => go.AddComponent<MainIPItem>();
            Engine.Prefabs["MainSKUItem"] = go => go.AddComponent<MainSKUItem>();
            Engine.Prefabs["IPZoomItem"] = go => go.AddComponent<IPZoomItem>();
            Engine.Prefabs["ENTCommonItem"] = go => go.AddComponent<ENTCommonItem>();
            Engine.Prefabs["ENTCommonHead"] = go => go.AddComponent<ENTCommonHead>().itemType = MisaFen.UI.ScrollItem.ItemType.Header;
            Engine.Prefabs["ENTRecentItem"] = go => go.AddComponent<ENTRecentItem>().itemType = MisaFen.UI.ScrollItem.ItemType.Header1;
            // The scroller demos (MisaFen.UI.Demo).
            Engine.Prefabs["ScrollHeader"] = go => go.AddComponent<MyHeaderScrollItem>().itemType = MisaFen.UI.ScrollItem.ItemType.Header;
            Engine.Prefabs["ScrollItem"] = go => go.AddComponent<MyScrollItem>();
            Engine.Prefabs["ScrollItem2"] = go => go.AddComponent<MyScrollItem>();
            Engine.Prefabs["CardItem"] = go => go.AddComponent<MisaFen.UI.MyCardItem>();
            // The dialog's alert hands the IP name and the zone to the view through the same two Texts.
            Engine.Prefabs["RecommandDialogView"] = go =>
            {
                var view = go.AddComponent<RecommandDialogView>();
                var alert = go.AddComponent<RecommandDialogAlert>();
                Object.DestroyImmediate(alert.texTitle.gameObject);
                Object.DestroyImmediate(alert.texContent.gameObject);
                alert.texTitle = view.mSourceText;
                alert.texContent = view.mGetIndexValueText;
                view.mGetIndexValueText.gameObject.SetActive(false);
            };
        }

        static void Hide(params Component[] parts)
        {
            foreach (Component c in parts)
                c.gameObject.SetActive(false);
        }
    }
}
