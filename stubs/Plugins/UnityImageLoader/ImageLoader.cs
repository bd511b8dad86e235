// Stand-in for UnityImageLoader's ImageLoader: shows a URL's image in a RawImage (texture) or an Image (sprite), from the memory cache, then the disc cache, then a download through BestHttpImpl.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityImageLoader.Cache;
using UnityImageLoader.Http;

namespace UnityImageLoader
{
    public class ImageLoader
    {
        static ImageLoader instance;

        readonly AbstractMemoryCache memoryCache = new LRUMemoryCache();
        readonly AbstractDiscCache discCache;
        readonly BestHttpImpl http = new BestHttpImpl();
        readonly Dictionary<MaskableGraphic, string> waiting = new Dictionary<MaskableGraphic, string>();

        ImageLoader()
        {
            string path = Path.Combine(Application.persistentDataPath, "ImageCache");
            Directory.CreateDirectory(path);
            discCache = new LRUDiscCache(path + Path.DirectorySeparatorChar);
        }

        public static ImageLoader GetInstance()
        {
            if (instance == null)
            {
                instance = new ImageLoader();
            }
            return instance;
        }

        // The graphic shows the image of the URL it was last given; a download that ends after a newer Display is not shown.
        public void Display(MaskableGraphic graphic, string url)
        {
            if (graphic == null)
            {
                return;
            }
            waiting.Remove(graphic);
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            Texture2D texture = memoryCache.Get(url);
            if (texture == null)
            {
                byte[] data = discCache.Get(url);
                texture = data == null ? null : Decode(url, data);
            }
            if (texture != null)
            {
                Show(graphic, texture);
                return;
            }
            waiting[graphic] = url;
            http.Get(url, (byte[] body, int status, bool ok) =>
            {
                Texture2D loaded = memoryCache.Get(url);
                if (loaded == null && ok)
                {
                    loaded = Decode(url, body);
                    if (loaded != null)
                    {
                        discCache.Set(url, body);
                    }
                }
                if (loaded == null && ok)
                {
                    Debug.LogWarning("ImageLoader: " + url + " is not an image");
                }
                foreach (MaskableGraphic target in waiting.Where(p => p.Value == url || p.Key == null).Select(p => p.Key).ToList())
                {
                    waiting.Remove(target);
                    if (loaded != null && target != null)
                    {
                        Show(target, loaded);
                    }
                }
            }, null);
        }

        Texture2D Decode(string url, byte[] data)
        {
            var texture = new Texture2D(2, 2);
            if (!texture.LoadImage(data))
            {
                return null;
            }
            texture.name = url;
            memoryCache.Set(url, texture);
            return texture;
        }

        static void Show(MaskableGraphic graphic, Texture2D texture)
        {
            var raw = graphic as RawImage;
            if (raw != null)
            {
                raw.texture = texture;
                return;
            }
            var image = graphic as Image;
            if (image != null)
            {
                image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }
    }
}
