/*
 * Cache contracts for images: a disc cache of raw bytes whose files are named by hashing the URL
 * and whose access times record recency, and a memory cache of textures with a byte capacity.
 */
using System;
using System.IO;
using Object = System.Object;

namespace UnityImageLoader.Cache
{
	public interface ICache<Value>
	{
		void Set(string url, Value value);   // 缓存图片
		Value Get(string url);				 // 通过url获取缓存图片
	}

	public abstract class AbstractDiscCache : ICache<byte[]>
	{

		protected internal readonly string cachePath;

		protected AbstractDiscCache(string cachePath)
		{
			this.cachePath = cachePath;
		}

		public abstract void Set(string url, byte[] data);

		public abstract byte[] Get(string url);

		public virtual void Access(string url)
		{
			string filePath = GetPath(url);
			if(File.Exists(filePath))
			{
				File.SetLastAccessTime(filePath, DateTime.Now);
			}
		}

		public virtual string GetPath(string url)
		{
			// The int hash is appended directly, so cachePath needs a trailing separator, and URLs
			// with equal hashes share one file.
			return cachePath + UnityEngine.Animator.StringToHash (url);
		}
	}

	public abstract class AbstractMemoryCache : ICache<UnityEngine.Texture2D>
	{

		//1M = 1024 * 1024
		private const long DEFAULT_CAPACITY = 1024 * 1024 * 16;

		protected internal readonly long capacity;

		protected AbstractMemoryCache() : this(DEFAULT_CAPACITY)
		{

		}

        public abstract UnityEngine.Texture2D Get (string url);

        protected AbstractMemoryCache(long capacity)
        {
            // A capacity that is not positive falls back to 16 MB, so 0 gives 16777216.
            this.capacity = capacity > 0 ? capacity : DEFAULT_CAPACITY;
        }

        public abstract void Set (string url, UnityEngine.Texture2D value);
    }
}
