// Stand-in for UnityImageLoader's memory cache: keeps decoded textures by URL up to the byte capacity of AbstractMemoryCache (4 bytes a pixel), dropping the least recently used first.
using System.Collections.Generic;
using UnityEngine;

namespace UnityImageLoader.Cache
{
    public class LRUMemoryCache : AbstractMemoryCache
    {
        class Entry
        {
            public string url;
            public Texture2D texture;
            public long bytes;
        }

        readonly LinkedList<Entry> order = new LinkedList<Entry>();
        readonly Dictionary<string, LinkedListNode<Entry>> entries = new Dictionary<string, LinkedListNode<Entry>>();
        long size;

        public LRUMemoryCache()
        {
        }

        public LRUMemoryCache(long capacity) : base(capacity)
        {
        }

        public override Texture2D Get(string url)
        {
            if (url == null || !entries.TryGetValue(url, out LinkedListNode<Entry> node))
            {
                return null;
            }
            if (node.Value.texture == null)
            {
                Remove(node);
                return null;
            }
            order.Remove(node);
            order.AddFirst(node);
            return node.Value.texture;
        }

        public override void Set(string url, Texture2D value)
        {
            if (url == null || value == null)
            {
                return;
            }
            if (entries.TryGetValue(url, out LinkedListNode<Entry> old))
            {
                Remove(old);
            }
            var entry = new Entry { url = url, texture = value, bytes = (long)value.width * value.height * 4 };
            entries[url] = order.AddFirst(entry);
            size += entry.bytes;
            while (size > capacity && order.Count > 1)
            {
                Remove(order.Last);
            }
        }

        void Remove(LinkedListNode<Entry> node)
        {
            order.Remove(node);
            entries.Remove(node.Value.url);
            size -= node.Value.bytes;
        }
    }
}
