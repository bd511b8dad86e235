/*
 * Writes downloaded bundle bytes into the cache folder as cachePath plus name, skipping null or
 * empty data and any name whose full path leaves that folder; IO errors are swallowed.
 */
using System;
using UnityImageLoader.Http;
using UnityImageLoader.Cache;
using System.IO;

public class ABLRUDiscCache : LRUDiscCache {

	public ABLRUDiscCache(string cachePath):base(cachePath){
	}
	public override void Set(string url, byte[] data){
		if(data == null || data.Length <= 0){
			return;
		}
		
		try{
			string path = GetPath(url);
			if(!IsInsideCache(path)){
				return;
			}
			if(File.Exists(path)){
				File.Delete(path);
			}
			File.WriteAllBytes(path, data);
		}catch(Exception){
		}
		

	}
	public override string GetPath(string name){
		return cachePath + name;
	}
	private bool IsInsideCache(string path){
		string basePath = string.IsNullOrEmpty(cachePath) ? "." + Path.DirectorySeparatorChar : cachePath;
		// Example: with cachePath "/c/ab/" and name "../x.ab" the full path is "/c/x.ab", which
		// fails the prefix test, so nothing is written.
		return Path.GetFullPath(path).StartsWith(Path.GetFullPath(basePath), StringComparison.Ordinal);
	}

}
