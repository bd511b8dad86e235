// Stand-in for Unity's Material, Shader, Font, renderers, Camera (projection maths), Gizmos, Collider and Physics (rays hit nothing).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public Shader()
        {
        }

        public bool isSupported
        {
            // This stub always reports true, while Unity reports whether the shader can run on the
            // current graphics hardware.
            get { return true; }
        }

        public static Shader Find(string name)
        {
            // In this stub any name yields a shader, made and cached on first request, while
            // Unity's Shader.Find returns null for a name it cannot find.
            if (!found.TryGetValue(name, out Shader s) || s == null)
                found[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    // Properties are copied on write, so that a copied material never shares changes with its source.
    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        HashSet<string> keywords = new HashSet<string>();

        public Material()
        {
            shader = Shader.Find("Standard");
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            props = source.props;
            keywords = source.keywords;
            renderQueue = source.renderQueue;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public string[] shaderKeywords
        {
            get { return keywords.ToArray(); }
            set { keywords = new HashSet<string>(value ?? new string[0]); }
        }

        void Set(string key, object value)
        {
            props = new Dictionary<string, object>(props) { [key] = value };
        }

        T Get<T>(string key, T fallback)
        {
            return props.TryGetValue(key, out object v) && v is T t ? t : fallback;
        }

        public bool HasProperty(string name)
        {
            // In this stub the answer comes from values set on this material, plus _Color and
            // _MainTex whatever the shader, while Unity answers from the properties the shader
            // declares.
            return props.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        }

        public void SetColor(string name, Color value)
        {
            Set(name, value);
        }

        public Color GetColor(string name)
        {
            return Get(name, name == "_Color" ? Color.white : Color.clear);
        }

        public void SetFloat(string name, float value)
        {
            Set(name, value);
        }

        public float GetFloat(string name)
        {
            return Get(name, 0f);
        }

        public void SetInt(string name, int value)
        {
            Set(name, (float)value);
        }

        public int GetInt(string name)
        {
            return (int)Get(name, 0f);
        }

        public void SetTexture(string name, Texture value)
        {
            Set(name, value);
        }

        public Texture GetTexture(string name)
        {
            return Get<Texture>(name, null);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            Set(name + "#offset", value);
        }

        public Vector2 GetTextureOffset(string name)
        {
            return Get(name + "#offset", Vector2.zero);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            Set(name + "#scale", value);
        }

        public Vector2 GetTextureScale(string name)
        {
            return Get(name + "#scale", Vector2.one);
        }

        public void EnableKeyword(string keyword)
        {
            keywords = new HashSet<string>(keywords) { keyword };
        }

        public void DisableKeyword(string keyword)
        {
            var k = new HashSet<string>(keywords);
            k.Remove(keyword);
            keywords = k;
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return keywords.Contains(keyword);
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            props = mat.props;
            keywords = mat.keywords;
        }
    }

    public sealed class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        public bool dynamic
        {
            // This stub always reports true, while Unity reports whether the font asset is
            // dynamic.
            get { return true; }
        }

        public int fontSize { get; set; }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        [NonSerialized] bool instanced;

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }

        // Nothing is drawn, so no renderer is ever seen by a camera.
        public bool isVisible
        {
            get { return false; }
        }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                shared = shared.Length > 0 ? (Material[])shared.Clone() : new Material[1];
                shared[0] = value;
                instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = (Material[])(value ?? new Material[0]).Clone();
                instanced = false;
            }
        }

        // The first use gives this renderer its own copies of its materials, as Unity does.
        public Material material
        {
            get
            {
                if (shared.Length == 0)
                {
                    shared = new Material[] { new Material() };
                    instanced = true;
                }
                Instance();
                return shared[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; }
        }

        void Instance()
        {
            if (instanced)
                return;
            instanced = true;
            var own = new Material[shared.Length];
            for (int i = 0; i < shared.Length; i++)
            {
                Material source = shared[i] ?? new Material();
                own[i] = new Material(source) { name = source.name + " (Instance)" };
            }
            shared = own;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public float minVertexDistance { get; set; } = 0.1f;
        public bool autodestruct { get; set; }
        public bool emitting { get; set; } = true;

        public int positionCount
        {
            // This stub always reports 0, while Unity gives the number of points in the trail.
            get { return 0; }
        }

        /// <summary>
        /// This stub's body is empty, while Unity's Clear removes all points from the trail.
        /// </summary>
        public void Clear()
        {
        }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    // A camera: its projection from its transform, field of view or orthographic size, viewport rect and the screen size.
    public class Camera : Behaviour
    {
        float? fixedAspect;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        // The first enabled camera on an active object, one tagged "MainCamera" first.
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                // When no enabled camera is tagged "MainCamera", this stub falls back to the first
                // enabled camera, while Unity's Camera.main returns null.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public static Camera[] allCameras
        {
            get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); }
        }

        public static int allCamerasCount
        {
            get { return allCameras.Length; }
        }

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
            }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public int pixelWidth
        {
            get { return (int)pixelRect.width; }
        }

        public int pixelHeight
        {
            get { return (int)pixelRect.height; }
        }

        public float aspect
        {
            get { return fixedAspect ?? (pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight); }
            set { fixedAspect = value; }
        }

        public void ResetAspect()
        {
            fixedAspect = null;
        }

        Vector2 Extent(float dist)
        {
            float halfHeight = orthographic ? orthographicSize : dist * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            Vector2 e = Extent(local.z);
            float x = e.x == 0 ? 0 : local.x / e.x, y = e.y == 0 ? 0 : local.y / e.y;
            return new Vector3((x + 1f) / 2f, (y + 1f) / 2f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 e = Extent(position.z);
            var local = new Vector3((position.x * 2f - 1f) * e.x, (position.y * 2f - 1f) * e.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0 ? 0 : (position.x - r.x) / r.width, r.height == 0 ? 0 : (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        /// <summary>
        /// The drawing methods here have empty bodies, while Unity draws gizmos in the Scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    // There is no physics world: no ray hits anything.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray, out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity)
        {
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return Raycast(new Ray(origin, direction), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
        {
            return new RaycastHit[0];
        }
    }
}
