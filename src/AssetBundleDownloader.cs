/*
 * Downloads one asset bundle with Unity's WWW, reports progress every frame, stores the bytes in
 * the bundle folder through ABLRUDiscCache and passes the result to a callback. Each call to
 * instance() creates a new GameObject with its own downloader, and Get cancels whatever that
 * instance was loading before it starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityImageLoader.Cache;
using UnityEngine;
using System.IO;

public class AssetBundleDownloader : MonoBehaviour {

    /// <summary>
    /// Not a singleton: every call adds a GameObject, and nothing here destroys it.
    /// </summary>
    public static AssetBundleDownloader instance(){
        GameObject gameObject = new GameObject("AssetBundleDownloader");
        AssetBundleDownloader req = gameObject.AddComponent<AssetBundleDownloader>();
        return req;
    }
    private AbstractDiscCache _discCache;
	private AbstractDiscCache discCache
        {
            get
            {

                if (_discCache == null)
                {
                    string path = DevicePath.GetAssetBunldeFilePath();
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    _discCache = new ABLRUDiscCache(path);
                }
                return _discCache;
            }
            set
            {
                _discCache = value;
            }
        }

    private WWW mABwww;

    public Action<float> progressCallback;

    void Update(){
        // Progress is reported only while the request has no error and a callback was supplied.
        if(mABwww != null && mABwww.error == null && progressCallback != null){
            progressCallback(mABwww.progress);
        }
    }
    public void Get(string url,string name,Action<byte[],bool,string> callback,Action<float> progress){
		// Cancel runs first, so an older coroutine cannot call back after the new request starts.
		Cancel ();
		 this.progressCallback = progress;
        StartCoroutine (LoadAB (url,name,callback));
    }
	public IEnumerator LoadAB(string url,string name,Action<byte[],bool,string> callback){

        mABwww = new WWW(url);
        yield return mABwww;

		// An existing file is kept rather than overwritten, so the copy on disk may differ from
		// the bytes passed to the callback.
		if (mABwww.error == null && !File.Exists (discCache.GetPath(name+".ab"))) {
			this.discCache.Set(name+".ab",mABwww.bytes);
		}
        if (mABwww != null && mABwww.error == null)
        {
            callback(mABwww.bytes, true, discCache.GetPath(name+".ab"));
        }
        else
        {
            // On failure the callback still receives the path where the bundle would be stored.
            callback(null, false, discCache.GetPath(name+".ab"));
        }
    }

    public bool ExistMainifest()
    {
       // Looks for a file named after the runtime platform plus ".manifest" in the bundle folder.
       return File.Exists(discCache.GetPath(DevicePath.GetRuntimePlatform() + ".manifest"));
    }
	public void Cancel(){
		StopAllCoroutines ();
		if (mABwww != null) {
			mABwww.Dispose ();
		}
	}
   
   
}
