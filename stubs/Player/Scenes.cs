// The player's scene table: for each scene the code loads, the root objects (named as the code finds them) and their components.
// Each group of scenes fills its part in its own file (Scenes.<Group>.cs).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        public static void Install()
        {
            Engine.Scenes["Login"] = () => Canvas(typeof(Login));
            Engine.Scenes["Main"] = () => Canvas(typeof(MainPageCtrl), "MainPageCtr");
            Account();
            Store();
            Media();
            Battle();
            ENTZone();
            Old();
        }

        static partial void Account();
        static partial void Store();
        static partial void Media();
        static partial void Battle();
        static partial void ENTZone();
        static partial void Old();

        // The scene's Canvas (dialogs find it through its CanvasScaler) holding the scene's controller.
        static GameObject Canvas(Type controller, string name = null)
        {
            var canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
            Child(canvas, name ?? controller.Name, controller);
            return canvas;
        }

        // A blank prefab gets the script it would hold, and the script's component fields their components.
        static Component Prefab(string path, Type script)
        {
            var prefab = (GameObject)Resources.Load(path);
            Component c = prefab.GetComponent(script.Name);
            if (c != null)
                return c;
            c = prefab.AddComponent(script);
            foreach (FieldInfo f in script.GetFields())
                if (f.GetValue(c) == null && typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                    f.SetValue(c, prefab.transform.Find(f.Name).gameObject.AddComponent(f.FieldType));
            return c;
        }

        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            foreach (Type t in components)
                go.AddComponent(t);
            return go;
        }
    }
}
