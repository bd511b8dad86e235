// Stand-in for Unity's textures: Texture, Texture2D (pixels kept in memory, PNG/JPEG in and out), Sprite, ImageConversion, WebCamTexture.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Texture2D keeps its pixels in one row-major Color32 array of width*height entries, which is
    /// rebuilt blank whenever the size no longer matches, and all pixel, raw-data and encoding
    /// calls work on that array; WebCamTexture only changes its size on Play and returns black
    /// pixels.
    /// </summary>
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Texture : Object
    {
        internal int texWidth = 4;
        internal int texHeight = 4;

        public Texture()
        {
        }

        public virtual int width
        {
            get { return texWidth; }
        }

        public virtual int height
        {
            get { return texHeight; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }

        public virtual bool isReadable
        {
            get { return true; }
        }

        public IntPtr GetNativeTexturePtr()
        {
            // Always IntPtr.Zero in this stub, unlike Unity, which returns the graphics API's
            // native handle for the texture.
            return IntPtr.Zero;
        }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        bool readable = true;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("Texture2D: width and height must be greater than 0");
            texWidth = width;
            texHeight = height;
            format = textureFormat;
            mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(width, height), 2)) : 1;
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public int mipmapCount { get; private set; } = 1;

        public override bool isReadable
        {
            get { return readable; }
        }

        static Texture2D white, black;

        public static Texture2D whiteTexture
        {
            get { return Filled(ref white, Color.white, "UnityWhite"); }
        }

        public static Texture2D blackTexture
        {
            get { return Filled(ref black, Color.black, "UnityBlack"); }
        }

        static Texture2D Filled(ref Texture2D cached, Color32 c, string name)
        {
            if (cached == null)
            {
                cached = new Texture2D(4, 4) { name = name };
                cached.SetPixels32(Enumerable.Repeat(c, 16).ToArray());
            }
            return cached;
        }

        Color32[] Pixels
        {
            get
            {
                if (pixels == null || pixels.Length != texWidth * texHeight)
                    pixels = new Color32[texWidth * texHeight];
                return pixels;
            }
        }

        void CheckRect(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > texWidth || y + h > texHeight)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + ", " + y + ", " + w + ", " + h + ") for a " + texWidth + "x" + texHeight + " texture");
        }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Math.Max(0, Math.Min(texWidth - 1, x));
                y = Math.Max(0, Math.Min(texHeight - 1, y));
            }
            else
            {
                x = ((x % texWidth) + texWidth) % texWidth;
                y = ((y % texHeight) + texHeight) % texHeight;
            }
            return y * texWidth + x;
        }

        public Color GetPixel(int x, int y)
        {
            return Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < texWidth && y < texHeight)
                Pixels[y * texWidth + x] = color;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])Pixels.Clone();
        }

        /// <summary>
        /// The mip level is ignored and the full-size pixels are returned, unlike Unity, which
        /// gives that level's pixels; the other miplevel overloads below likewise ignore the level.
        /// </summary>
        public Color32[] GetPixels32(int miplevel)
        {
            return GetPixels32();
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, texWidth, texHeight);
        }

        public Color[] GetPixels(int miplevel)
        {
            return GetPixels();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckRect(x, y, blockWidth, blockHeight);
            var result = new Color[blockWidth * blockHeight];
            Color32[] p = Pixels;
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = p[(y + j) * texWidth + x + i];
            return result;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            return GetPixels(x, y, blockWidth, blockHeight);
        }

        public void SetPixels32(Color32[] colors)
        {
            SetPixels32(0, 0, texWidth, texHeight, colors);
        }

        public void SetPixels32(Color32[] colors, int miplevel)
        {
            SetPixels32(colors);
        }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            CheckRect(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            Color32[] p = Pixels;
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, p, (y + j) * texWidth + x, blockWidth);
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, texWidth, texHeight, colors);
        }

        public void SetPixels(Color[] colors, int miplevel)
        {
            SetPixels(colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckRect(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            Color32[] p = Pixels;
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    p[(y + j) * texWidth + x + i] = colors[j * blockWidth + i];
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            SetPixels(x, y, blockWidth, blockHeight, colors);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        /// <summary>
        /// Only the readable flag changes here, and pixel reads and writes keep working afterwards,
        /// unlike Unity, which refuses them on a texture that is no longer readable.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            if (makeNoLongerReadable)
                readable = false;
        }

        public bool Resize(int width, int height)
        {
            texWidth = width;
            texHeight = height;
            pixels = null;
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.format = format;
            return Resize(width, height);
        }

        // Nothing is drawn, so the screen area read is black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            Color32[] p = Pixels;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    if (destX + i < texWidth && destY + j < texHeight)
                        p[(destY + j) * texWidth + destX + i] = new Color32(0, 0, 0, 255);
        }

        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        // Takes the size of PNG or JPEG data; PNG pixels are read, JPEG pixels stay blank.
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (!ImageCodec.Size(data, out int w, out int h))
            {
                Resize(8, 8);
                return false;
            }
            texWidth = w;
            texHeight = h;
            pixels = null;
            if (ImageCodec.IsPng(data))
            {
                try
                {
                    pixels = ImageCodec.DecodePng(data);
                }
                catch (Exception)
                {
                    pixels = null;
                }
            }
            format = ImageCodec.IsPng(data) ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            readable = !markNonReadable;
            return true;
        }

        /// <summary>
        /// Only RGB24, Alpha8, ARGB32 and BGRA32 get their own byte layout; every other format,
        /// including RGB565, ARGB4444 and the compressed ones, is read as four bytes per pixel in
        /// RGBA order, unlike Unity, which takes the data in the texture's own format.
        /// </summary>
        public void LoadRawTextureData(byte[] data)
        {
            int size = format == TextureFormat.RGB24 ? 3 : format == TextureFormat.Alpha8 ? 1 : 4;
            if (data == null || data.Length < texWidth * texHeight * size)
                throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            Color32[] p = Pixels;
            for (int i = 0; i < p.Length; i++)
            {
                int o = i * size;
                switch (format)
                {
                    case TextureFormat.RGB24:
                        p[i] = new Color32(data[o], data[o + 1], data[o + 2], 255);
                        break;
                    case TextureFormat.Alpha8:
                        p[i] = new Color32(255, 255, 255, data[o]);
                        break;
                    case TextureFormat.ARGB32:
                        p[i] = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]);
                        break;
                    case TextureFormat.BGRA32:
                        p[i] = new Color32(data[o + 2], data[o + 1], data[o], data[o + 3]);
                        break;
                    default:
                        p[i] = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]);
                        break;
                }
            }
        }

        /// <summary>
        /// Always four bytes per pixel in RGBA order with no mip levels, whatever the format,
        /// unlike Unity, which returns the raw data in the texture's format together with its mip
        /// chain.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            Color32[] p = Pixels;
            var data = new byte[p.Length * 4];
            for (int i = 0; i < p.Length; i++)
            {
                data[i * 4] = p[i].r;
                data[i * 4 + 1] = p[i].g;
                data[i * 4 + 2] = p[i].b;
                data[i * 4 + 3] = p[i].a;
            }
            return data;
        }

        public byte[] EncodeToPNG()
        {
            return ImageCodec.EncodePng(Pixels, texWidth, texHeight);
        }

        public byte[] EncodeToJPG()
        {
            return EncodeToJPG(75);
        }

        public byte[] EncodeToJPG(int quality)
        {
            return ImageCodec.EncodeJpg(Pixels, texWidth, texHeight, quality);
        }
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            return tex.LoadImage(data, markNonReadable);
        }

        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            return tex.LoadImage(data, false);
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            return tex.EncodeToPNG();
        }

        public static byte[] EncodeToJPG(this Texture2D tex, int quality)
        {
            return tex.EncodeToJPG(quality);
        }

        public static byte[] EncodeToJPG(this Texture2D tex)
        {
            return tex.EncodeToJPG();
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite()
        {
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public Rect textureRect
        {
            get { return rect; }
        }

        public Vector2 textureRectOffset
        {
            get { return Vector2.zero; }
        }

        public bool packed
        {
            get { return false; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            if (texture == null)
                throw new ArgumentNullException("texture");
            if (rect.x < 0 || rect.y < 0 || rect.width <= 0 || rect.height <= 0 || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create a sprite (" + rect + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit
            };
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // The phone's camera: once playing it gives frames of the asked size (640x480 by default) that are all black.
    public sealed class WebCamTexture : Texture
    {
        bool playing;
        bool paused;

        public WebCamTexture() : this("", 0, 0, 0)
        {
        }

        public WebCamTexture(string deviceName) : this(deviceName, 0, 0, 0)
        {
        }

        public WebCamTexture(int requestedWidth, int requestedHeight) : this("", requestedWidth, requestedHeight, 0)
        {
        }

        public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS) : this("", requestedWidth, requestedHeight, requestedFPS)
        {
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName, requestedWidth, requestedHeight, 0)
        {
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS;
            texWidth = texHeight = 16;
        }

        /// <summary>
        /// A fixed pair of cameras, unlike Unity, which lists the devices actually present.
        /// </summary>
        public static WebCamDevice[] devices
        {
            get
            {
                return new[]
                {
                    new WebCamDevice { name = "Camera 0", isFrontFacing = false },
                    new WebCamDevice { name = "Camera 1", isFrontFacing = true }
                };
            }
        }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }

        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        /// <summary>
        /// True on every frame while playing, unlike Unity, which is true only in frames where a
        /// new camera image arrived.
        /// </summary>
        public bool didUpdateThisFrame
        {
            get { return isPlaying; }
        }

        public int videoRotationAngle
        {
            get { return 0; }
        }

        public bool videoVerticallyMirrored
        {
            get { return false; }
        }

        public void Play()
        {
            if (!playing)
            {
                texWidth = requestedWidth > 0 ? requestedWidth : 640;
                texHeight = requestedHeight > 0 ? requestedHeight : 480;
            }
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        static readonly Color32 Dark = new Color32(0, 0, 0, 255);

        public Color GetPixel(int x, int y)
        {
            return (Color)Dark;
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, texWidth, texHeight);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > texWidth || y + blockHeight > texHeight)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + ", " + y + ", " + blockWidth + ", " + blockHeight + ") for a " + texWidth + "x" + texHeight + " camera frame");
            return Enumerable.Repeat((Color)Dark, blockWidth * blockHeight).ToArray();
        }

        public Color32[] GetPixels32()
        {
            return GetPixels32(null);
        }

        public Color32[] GetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != texWidth * texHeight)
                colors = new Color32[texWidth * texHeight];
            for (int i = 0; i < colors.Length; i++)
                colors[i] = Dark;
            return colors;
        }
    }
}
