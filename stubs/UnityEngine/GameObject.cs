// Stand-in for Unity's GameObject, Component and Behaviour: the hierarchy, activation, components and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        internal bool asset;
        Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
            Engine.AddRoot(this);
            Activate();
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            asset = isAsset;
            // Every object gets a RectTransform in this stub, where Unity gives a plain Transform
            // to objects that are not UI ones.
            ownTransform = new RectTransform();
            ownTransform.owner = this;
            components.Add(ownTransform);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || asset || !activeSelfField)
                    return false;
                Transform p = ownTransform.parentField;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
                return;
            activeSelfField = value;
            Activate();
        }

        // Runs Awake, OnEnable and OnDisable on this object and its children as their state now asks.
        internal void Activate()
        {
            bool active = activeInHierarchy;
            foreach (Component c in components.ToList())
                c.Refresh(active);
            foreach (Transform child in ownTransform.children.ToList())
                child.gameObject.Activate();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
                return ownTransform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            // Null public or [SerializeField] fields are filled at this point, and Unity-object
            // fields get new child objects; Unity's AddComponent leaves object references null.
            Placeholders.Fill(c);
            c.Refresh(activeInHierarchy);
            return c;
        }

        static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type != typeof(Component);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c));
            if (found == null && !asset && !CanAdd(type))
                type = ScriptNamedLikeMe(type);
            // A component that is not found gets added, or for an abstract type the subclass named
            // like this object does, so only asset objects or types that cannot be added give
            // null; Unity returns null whenever nothing matches.
            if (found == null && !asset && type != null && CanAdd(type))
                found = AddComponent(type);
            return found;
        }

        // A prefab is named after its script: for an abstract type, the subclass named like this object.
        Type ScriptNamedLikeMe(Type type)
        {
            string script = name.Replace("(Clone)", "").Trim();
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == script && type.IsAssignableFrom(t) && !t.IsAbstract);
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
            // When nothing turns up in the children, this falls back to GetComponent, which may
            // add a component; Unity returns null.
            if (found == null)
                found = GetComponent<T>();
            return found;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeSelfField)
                return;
            list.AddRange(components.OfType<T>());
            foreach (Transform child in ownTransform.children)
                child.gameObject.Collect(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parentField)
            {
                T found = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (found != null)
                    return found;
            }
            // When no object up the chain has one, this falls back to GetComponent, which may add
            // a component; Unity returns null.
            return GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour)
                    received |= Engine.Call(c, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so no error is logged when nothing in the tree
            // receives the message; Unity logs one under RequireReceiver.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in ownTransform.children.ToList())
                child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in Engine.Roots())
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = root.transform;
                        for (int i = 1; i < parts.Length && t != null; i++)
                            t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf);
                        if (t != null)
                            return t.gameObject;
                    }
                return null;
            }
            return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined simply matches nothing and gives null in this stub, unlike
            // Unity, which throws.
            return Engine.AllObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool running;
        [NonSerialized] internal bool destroying;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set
            {
                if (owner == null)
                    base.name = value;
                else
                    owner.name = value;
            }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal virtual bool Enabled
        {
            get { return true; }
        }

        // Calls Awake once the object is active, then OnEnable or OnDisable when the running state changes.
        internal void Refresh(bool objectActive)
        {
            if (destroyed)
                return;
            if (objectActive && !awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake", null, false);
            }
            bool run = objectActive && awoken && Enabled;
            if (run == running)
                return;
            running = run;
            if (run)
                Engine.Call(this, "OnEnable", null, false);
            else
            {
                (this as MonoBehaviour)?.StopOnDisable();
                Engine.Call(this, "OnDisable", null, false);
            }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public bool CompareTag(string t)
        {
            return owner.CompareTag(t);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            owner.SendMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.BroadcastMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                    return;
                enabledField = value;
                if (owner != null)
                    Refresh(owner.activeInHierarchy);
            }
        }

        internal override bool Enabled
        {
            get { return enabledField; }
        }

        public bool isActiveAndEnabled
        {
            get { return running; }
        }
    }

    // Fills editor-wired fields that are still null with placeholders, as the prefab would hold them.
    static class Placeholders
    {
        [ThreadStatic] static int depth;

        internal static void Fill(Component c)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly || depth > 3)
                return;
            depth++;
            try
            {
                foreach (FieldInfo f in Cloner.Fields(c.GetType(), false))
                {
                    if (f.GetValue(c) != null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
                        continue;
                    object v = Make(c, f.FieldType, f.Name);
                    if (v != null)
                        f.SetValue(c, v);
                }
            }
            finally
            {
                depth--;
            }
        }

        static object Make(Component c, Type type, string fieldName)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
                return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var child = new GameObject(fieldName, true);
                child.asset = c.gameObject.asset;
                child.transform.SetParent(c.transform, false);
                if (!child.asset)
                    child.Activate();
                if (type == typeof(GameObject))
                    return child;
                return child.GetComponent(type) ?? child.AddComponent(type);
            }
            return Resources.Blank(type, fieldName);
        }
    }
}
