// Stand-in for Unity's UnityEngine.Object: names, fake null after Destroy, Instantiate copying, DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal readonly int id = nextId++;
        internal bool destroyed;
        string ownName;

        public virtual string name
        {
            get { return ownName ?? ""; }
            set { ownName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            // Reference equality only, so a destroyed object does not equal null here, unlike
            // Unity, whose Equals follows the same fake-null rule as ==.
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj))
                return;
            if (t > 0f)
                Engine.Later(t, () => Destroy(obj));
            else
                Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // allowDestroyingAssets is not read in this stub, whereas Unity refuses to destroy an
            // asset unless it is true.
            if (!IsNull(obj))
                Engine.DestroyNow(obj);
        }

        public static void DestroyObject(Object obj, float t = 0f)
        {
            Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // Unity accepts only root objects here and warns otherwise, but this stub marks the
            // whole hierarchy's root instead.
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            GameObject go = copy is Component c ? c.gameObject : copy as GameObject;
            if (go != null)
            {
                // Clone has already activated the copy, so its awake and enable callbacks saw the
                // original's transform, unlike Unity, which places the copy before they run.
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Instantiate(original, parent, false);
        }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored and the copy is always parented keeping local values,
            // unlike Unity, which keeps the world position when it is true.
            return Cloner.Clone(original, parent);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null);
        }
    }

    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }

    // Copies an object with its children and components, as Unity's Instantiate does.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original is Component comp ? comp.gameObject : original as GameObject;
            if (sourceGo == null)
                return CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(sourceGo, map);
            copy.name = sourceGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            if (parent == null || !parent.gameObject.asset)
                Transform.MarkScene(copy.transform);
            copy.transform.SetParent(parent, false);
            if (parent == null)
                Engine.AddRoot(copy);
            copy.Activate();
            return original is Component ? map[original] : copy;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            foreach (FieldInfo f in Fields(original.GetType(), true))
                f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true);
            go.activeSelfField = source.activeSelfField;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.owner = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                        continue;
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly || all || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        yield return f;
                }
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType(), false))
            {
                object v = f.GetValue(from);
                if (v is Object o && map.TryGetValue(o, out Object mapped))
                    v = mapped;
                else if (v is System.Collections.IList list && f.FieldType.Assembly != typeof(Object).Assembly && !(v is Array && f.FieldType.GetElementType() != null && !typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())))
                    v = CopyList(list, map);
                // A nested object that is not a UnityEngine.Object is shared by reference between
                // original and clone, whereas Unity's copy gives the clone its own.
                f.SetValue(to, v);
            }
        }

        static object CopyList(System.Collections.IList list, Dictionary<Object, Object> map)
        {
            System.Collections.IList copy;
            if (list is Array arr)
                copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
            else
            {
                copy = (System.Collections.IList)Activator.CreateInstance(list.GetType());
                foreach (object _ in list)
                    copy.Add(null);
            }
            for (int i = 0; i < list.Count; i++)
            {
                object v = list[i];
                copy[i] = v is Object o && map.TryGetValue(o, out Object mapped) ? mapped : v;
            }
            return copy;
        }
    }
}
