// The old NGUI version's start scene LoginScene: GlobalGenerator (it makes the GameManager), the sound manager, and the UI root
// with its camera and the window manager. The window prefabs are blank, so where the windows count on what a prefab holds
// (the splash pictures, the tween pairs and colliders of the main menu's buttons, the film page's four tabs, the carousel's
// films, the button of the AR page's tab) the scene puts that into the prefab once.
using UnityEngine;
using UMG;

namespace Player
{
    public static partial class Scenes
    {
        static partial void Old()
        {
            Engine.Scenes["LoginScene"] = () =>
            {
                OldPrefabs();
                new GameObject("GlobalGenerator", typeof(SimpleFramework.GlobalGenerator));
                new GameObject("SoundManager", typeof(SoundManager));
                var root = new GameObject("UI Root");
                Child(root, "Camera", typeof(Camera)).GetComponent<Camera>().orthographic = true;
                Child(root, "UIManager", typeof(UIManager));
            };
        }

        static GameObject Prefab(string window)
        {
            return Resources.Load<GameObject>(UIResourceDefine.windowPrefabPath + window);
        }

        static void Disabled<T>(GameObject go, int count) where T : Behaviour
        {
            for (int i = 0; i < count; i++)
                go.AddComponent<T>().enabled = false;
        }

        static void OldPrefabs()
        {
            GameObject splash = Prefab("Splash");
            if (splash.GetComponents<UISplash>().Length == 0)
                splash.AddComponent<UISplash>().splashs = new Texture[] { new Texture2D(1, 1) { name = "logo" }, new Texture2D(1, 1) { name = "splash" } };

            Transform menu = Prefab("MainMenu").transform;
            if (menu.childCount == 0)
            {
                foreach (string building in new[] { "top", "eggboy", "godcar", "miraclepark", "helpdragon", "ar", "jumprabbit", "hunter" })
                {
                    Transform btn = menu.Find("content/" + building + "/btn");
                    Disabled<TweenScale>(btn.gameObject, 2);
                    for (int i = 1; i <= 4; i++)
                    {
                        GameObject sbtn = btn.Find("sbtn" + i).gameObject;
                        Disabled<TweenScale>(sbtn, 2);
                        sbtn.AddComponent<Collider>().enabled = false;
                    }
                }
                menu.Find("btnsound/btn").gameObject.AddComponent<UISprite>();
                menu.Find("btnsound/btn/icon").gameObject.AddComponent<UISprite>().spriteName = "sound_on";
            }

            Transform tabs = Prefab("Anim").transform.Find("content/videoSelect/tabs");
            for (int i = tabs.childCount + 1; i <= 4; i++)
            {
                AnimTabItem tab = tabs.Find("tab" + i).gameObject.AddComponent<AnimTabItem>();
                tab.mLabel = tab.transform.Find("mLabel").gameObject.AddComponent<UILabel>();
            }

            GameObject ar = Prefab("AR");
            if (ar.GetComponents<UIAR>().Length == 0)
                ar.AddComponent<UIAR>().tabTemplate.transform.Find("btn").gameObject.AddComponent<UIListItem>();

            Transform films = Prefab("Cinema").transform.Find("content/scrollview");
            if (films.childCount == 0)
                foreach (int pid in new[] { 9, 5, 1, 4 })
                {
                    GameObject film = films.Find("film" + pid).gameObject;
                    AnimItem item = film.AddComponent<AnimItem>();
                    item.productID = pid;
                    item.background = new Texture2D(1, 1) { name = "film" + pid };
                    film.AddComponent<EnhanceItem>();
                }
        }
    }
}
