/*
 * Fetches an audio clip by URL, preferring a copy cached on disk, and stores new downloads in the
 * audio folder through AudioLRUDiscCache. Each call to instance() creates a new GameObject. Get
 * cancels the instance's previous load and starts a coroutine that reads from file or network with
 * WWW, decodes the bytes as WAV and calls back with the clip, a success flag and the original URL.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityImageLoader.Cache;

public class AudioDownloader : MonoBehaviour
{

    public static AudioDownloader instance()
    {
        GameObject gameObject = new GameObject("AudioDownloader");
        AudioDownloader req = gameObject.AddComponent<AudioDownloader>();
        return req;
    }
    private AudioLRUDiscCache _discCache;
    private AudioLRUDiscCache discCache
    {
        get
        {

            if (_discCache == null)
            {
                string path = DevicePath.GetAudioFilePath();
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                _discCache = new AudioLRUDiscCache(path);
            }
            return _discCache;
        }
        set
        {
            _discCache = value;
        }
    }

    private WWW mAudiowww;

    void Update()
    {

    }
    public void Get(string url, Action<AudioClip, bool, string> callback)
    {
        Cancel();
        // An empty URL fails at once through the callback, without starting a coroutine.
        if (url.Length > 0)
        {
            StartCoroutine(LoadAudio(url, callback));
        }
        else
        {
            callback(null, false, url);
        }

    }
    public IEnumerator LoadAudio(string url, Action<AudioClip, bool, string> callback)
    {
        if (discCache.ExistFileWithUrl(url))
        {
            string trueUrl = "file://" + discCache.GetPath(url);
            mAudiowww = new WWW(trueUrl);
        }
        else {
            mAudiowww = new WWW(url);
        }
        yield return mAudiowww;
        if (mAudiowww != null && mAudiowww.error == null && mAudiowww.isDone)
        {
            // Only network downloads are written to the cache; a cache hit is not written again.
            if (!discCache.ExistFileWithUrl(url))
            {
                discCache.Set(url, mAudiowww.bytes); 
            }
            callback(mAudiowww.GetAudioClip(true, false, AudioType.WAV), true, url);

     
            mAudiowww.Dispose();
            mAudiowww = null;
        }
        else
        {
            callback(null, false, url);
            mAudiowww.Dispose();
            mAudiowww = null;
        }
    }
    public void Cancel()
    {
        StopAllCoroutines();
        if (mAudiowww != null)
        {
            mAudiowww.Dispose();
            // Setting the field to null lets a later Cancel skip disposing it again.
            mAudiowww = null;
        }
    }
}
