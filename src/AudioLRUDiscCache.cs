/*
 * Caches audio bytes on disk as .wav files named from a hash of the URL; it replaces any earlier
 * file and ignores empty data and IO errors.
 */
using System;
using System.IO;
using UnityEngine;
using UnityImageLoader.Cache;

public class AudioLRUDiscCache : LRUDiscCache
{

    public AudioLRUDiscCache(string cachePath):base(cachePath){

    }
    public override void Set(string url, byte[] data)
    {
        if (data == null || data.Length <= 0)
        {
            return;
        }

        try
        {
            string path = GetPath(url);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.WriteAllBytes(path, data);
        }
        catch (Exception)
        {
        }

    }
    public override string GetPath(string url)
    {
        // cachePath is joined directly, so it must end with a separator; if the hash were 12345,
        // the file would be cachePath plus "12345.wav".
        return cachePath + Animator.StringToHash(url) + ".wav";
    }
    public bool ExistFileWithUrl(string url)
    {
        return File.Exists(GetPath(url));
    }
}
