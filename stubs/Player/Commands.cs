// The player's commands: dump, tap, type and send, acting on the live scene as a user or the phone's native side would.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Commands
    {
        public static string Run(string line)
        {
            string[] parts = line.Trim().Split(' ', 2);
            string rest = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "dump":
                    return Dump();
                case "tap":
                    return Tap(rest);
                case "type":
                {
                    string[] a = rest.Split(' ', 2);
                    return Type(a[0], a.Length > 1 ? a[1] : "");
                }
                case "send":
                {
                    string[] a = rest.Split(' ', 3);
                    return a.Length < 2 ? "usage: send OBJECT METHOD [ARG]" : Send(a[0], a[1], a.Length > 2 ? a[2] : null);
                }
                case "":
                    return "";
                default:
                    return "unknown command: " + parts[0] + " (dump, tap, type, send, wait, quit)";
            }
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        static IEnumerable<Transform> Active()
        {
            var all = new List<Transform>();
            foreach (GameObject root in Engine.Roots())
                Collect(root.transform, all);
            return all;
        }

        static void Collect(Transform t, List<Transform> all)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            all.Add(t);
            foreach (Transform c in t)
                Collect(c, all);
        }

        // The object at a hierarchy path, or with a unique name.
        public static GameObject Find(string path, out string error)
        {
            error = null;
            List<Transform> found = Active().Where(t => PathOf(t) == path || PathOf(t).EndsWith("/" + path)).ToList();
            if (found.Count == 0)
                found = Active().Where(t => t.name == path).ToList();
            if (found.Count == 1)
                return found[0].gameObject;
            error = found.Count == 0 ? "no active object " + path : "ambiguous " + path + ": " + string.Join(", ", found.Select(PathOf));
            return null;
        }

        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (Transform t in Active())
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is Text text)
                        sb.AppendLine(PathOf(t) + ": \"" + text.text + "\"");
                    else if (c is InputField input)
                        sb.AppendLine(PathOf(t) + ": \"" + input.text + "\"");
                    else if (c is Toggle toggle)
                        sb.AppendLine(PathOf(t) + ": \"" + (toggle.isOn ? "on" : "off") + "\"");
                    else if (c is UILabel label)
                        sb.AppendLine(PathOf(t) + ": \"" + label.text + "\"");
                    else if (c is global::UIInput nguiInput)
                        sb.AppendLine(PathOf(t) + ": \"" + nguiInput.value + "\"");
                }
            }
            return sb.ToString().TrimEnd();
        }

        public static string Tap(string path)
        {
            GameObject go = Find(path, out string error);
            if (go == null)
                return error;
            return UnityEngine.UIInput.Click(go) ? "tapped " + PathOf(go.transform) : "nothing to tap on " + path;
        }

        public static string Type(string path, string text)
        {
            GameObject go = Find(path, out string error);
            if (go == null)
                return error;
            InputField input = go.GetComponents<InputField>().FirstOrDefault();
            global::UIInput nguiInput = go.GetComponents<global::UIInput>().FirstOrDefault();
            if (input == null && nguiInput == null)
                return "no InputField or UIInput on " + path;
            if (input == null)
                nguiInput.value = text;
            else
            {
                input.text = text;
                // Setting InputField.text in Unity does not raise onEndEdit, so the end-of-edit
                // listeners are invoked here by hand, as a finished user edit would; the NGUI
                // branch above only sets value.
                input.onEndEdit.Invoke(text);
            }
            return "typed into " + PathOf(go.transform);
        }

        public static string Send(string objectName, string method, string arg)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
                return "no active object " + objectName;
            if (arg == null)
                go.SendMessage(method);
            else
                go.SendMessage(method, arg);
            return "sent " + method + " to " + objectName;
        }
    }
}
