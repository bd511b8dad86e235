/*
 * A disc cache that stores each URL's bytes in one file and refreshes that file's last access time
 * on every write or read, so access time orders entries by recency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityImageLoader.Cache
{
	public class LRUDiscCache : AbstractDiscCache
	{

		public LRUDiscCache(string cachePath) : base(cachePath)
		{

		}

		public override void Set(string url, byte[] data)
		{
			// Null or empty data stores nothing.
			if(data == null || data.Length <= 0)
			{
				return;
			}
			try
			{
				string filePath = GetPath(url);
				// An existing file is kept rather than overwritten and is only marked as accessed;
				// write failures are ignored.
				if(!File.Exists(filePath))
				{
					File.WriteAllBytes(filePath, data);
				} else
				{
					File.SetLastAccessTime(filePath, DateTime.Now);
				}
			} catch(Exception)
			{
			}
		}

		private void RemoveCache ()
		{
			DirectoryInfo root = new DirectoryInfo (cachePath);
			FileInfo[] files = root.GetFiles ();
			if (files.Length > 1) {
				Array.Sort (files, new FileDateSort ());
				int deleteLength = (int)(files.Length * 0.4) + 1;
				for (int i = 0; i < deleteLength; i++) {
					files [i].Delete ();
				}
			} 
			else if(files.Length == 1) 
			{
				files [0].Delete ();
			}
		}

		public override byte[] Get(string url)
		{
			string filePath = GetPath(url);
			if (File.Exists (filePath)) {
				byte[] data = null;
				// A failed read returns null, the same as a missing file.
				try {
					data = File.ReadAllBytes (filePath);
					File.SetLastAccessTime (filePath, DateTime.Now);
				}
				catch(Exception)
				{
					
				}
				return data;
			}
			return null;
		}

		protected internal class FileDateSort : IComparer
		{
			public FileDateSort()
			{
			}

			/// <summary>
			/// Sorts by last access time in ascending order, oldest first, with null placed before
			/// any file.
			/// </summary>
			public int Compare (object x, object y)
			{
				if (x == null && y == null)
					return 0;
				if (x == null)
					return -1;
				if (y == null)
					return 1;
				FileInfo fileInfo = (FileInfo)x;
				FileInfo info = (FileInfo)y;
				return  fileInfo.LastAccessTime.CompareTo(info.LastAccessTime);
			}
		}
	}

}
