// The entertainment zone: ENTZoneCtl with its tab row, its four tab panels (films, toy-play videos, games, the toy shop
// "ToyPanel") and the toy-play IP panel; and the list cells' prefabs, each carrying its ScrollItem and item type as the editor set them.
using System;
using System.Reflection;
using MisaFen.UI;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static partial void ENTZone()
        {
            Prefab("Prefabs/ENTRecentItem", typeof(ENTRecentItem), ScrollItem.ItemType.Header1);
            Prefab("Prefabs/ENTCommonHead", typeof(ENTCommonHead), ScrollItem.ItemType.Header);
            Prefab("Prefabs/ENTCommonItem", typeof(ENTCommonItem), ScrollItem.ItemType.Item);
            Prefab("Prefabs/ENTToyListItem", typeof(ENTToyListItem), ScrollItem.ItemType.Item);
            Prefab("Prefabs/ENTToyProductItem", typeof(ENTToyProductItem), ScrollItem.ItemType.Item);
            Prefab("Prefabs/ENTToyLastItem", typeof(ENTToyLastItem), ScrollItem.ItemType.Header);
            Engine.Scenes["ENTZone"] = () =>
            {
                GameObject canvas = Canvas(typeof(ENTZoneCtl));
                ENTZoneCtl ctl = canvas.GetComponentInChildren<ENTZoneCtl>();
                ctl.mMainCanvas = canvas;
                ctl.mTitleContentPn.name = "TitleContent";
                ctl.mContentPn.name = "Content";
                ctl.mNewToyButton.gameObject.SetActive(false);
                Panel(ctl.mMoviePn, "MoviePanel", ctl.mContentPn, typeof(NETMovieCtrl));
                var toyMovie = (ENTToyMovieCtrl)Panel(ctl.mPlayingMoviePn, "PlayingMoviePanel", ctl.mContentPn, typeof(ENTToyMovieCtrl));
                // The toy-play list lays out headers and two-row cells like the films and games: an IrregularScroller.
                UnityEngine.Object.DestroyImmediate(toyMovie.mScroller.gameObject);
                toyMovie.mScroller = Child(ctl.mPlayingMoviePn, "mScroller", typeof(IrregularScroller)).GetComponent<IrregularScroller>();
                Panel(ctl.mGamePn, "GamePanel", ctl.mContentPn, typeof(ENTGameCtrl));
                Panel(ctl.mToyPn, "ToyPanel", ctl.mContentPn, typeof(ENTToyCtrl));
                Panel(ctl.mPlayingMovieIpPn, "PlayingMovieIpPanel", canvas, typeof(ENTToyMovieIPCtrl));
            };
        }

        static Component Panel(GameObject panel, string name, GameObject parent, Type controller)
        {
            panel.name = name;
            panel.SetActive(false);
            panel.transform.SetParent(parent.transform, false);
            return panel.AddComponent(controller);
        }

        // The prefab asset that Resources.Load hands out, given its root component once.
        static void Prefab(string path, Type item, ScrollItem.ItemType type)
        {
            ((ScrollItem)Prefab(path, item)).itemType = type;
        }
    }
}
