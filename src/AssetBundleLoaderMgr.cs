/*
 * Loads a GameObject asset out of an asset bundle file on disk and returns it through a callback,
 * handling one request at a time per component. LoadAssetBundle cancels the previous request. A
 * coroutine then opens the bundle asynchronously, loads the named asset, unloads the bundle while
 * keeping the loaded objects, and calls back with the asset or null. Paths come from the bundle
 * folder, or from the prefab bundle folder when usePrefabData returns true.
 */
using LitJson;
using System;
using System.Collections;
using UnityEngine;
using System.IO;
public class AssetBundleLoaderMgr : MonoBehaviour
{
    private string m_assetPath;
    public delegate bool UsePrefabData();

    /// <summary>
    /// When set and returning true, both GetPath and existBundelName switch to the prefab bundle
    /// folder.
    /// </summary>
    public UsePrefabData usePrefabData = null;

    private Coroutine mRoutine;
    private Action<UnityEngine.Object> mCallback;

    private string assetTail = ".ab";
    void Awake(){
        m_assetPath = DevicePath.GetAssetBunldeFilePath();
    }
    void OnDestroy(){
        
    }
    /// <summary>
    /// A load that is still running is stopped and its callback receives null, so the superseded
    /// caller gets an answer instead of silence.
    /// </summary>
    public void Cancel(Action<UnityEngine.Object> callback){
        if (mRoutine != null) {
            StopCoroutine(mRoutine);
            mRoutine = null;
            if (callback != null) {
                callback(null);
            }
        }
        if (mAssetBundleRequest != null && mAssetBundleRequest.assetBundle != null) { 
            mAssetBundleRequest.assetBundle.Unload(false);
        }
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Static, so every AssetBundleLoaderMgr shares it; Cancel on any instance acts on the request
    /// most recently started by any instance.
    /// </summary>
    private static AssetBundleCreateRequest mAssetBundleRequest = null;
    public void LoadAssetBundle(string name, string modelName, Action<UnityEngine.Object> callback)
    {
        Cancel(mCallback);
        mCallback = callback;
        mRoutine = StartCoroutine(LoaderRes(GetPath(name + assetTail),modelName, (UnityEngine.Object obj) => {
            callback(obj);
        })); 
    }

    private IEnumerator LoaderRes(string path,string modelName, Action<UnityEngine.Object> callback)
    {

        mAssetBundleRequest = AssetBundle.LoadFromFileAsync(path);
        yield return mAssetBundleRequest;
        UnityEngine.Debug.LogError("Load:" + path + modelName);
        if (mAssetBundleRequest.isDone && mAssetBundleRequest.assetBundle != null)
        {

            AssetBundleRequest request = mAssetBundleRequest.assetBundle.LoadAssetAsync<GameObject>(modelName);

            yield return request;
			// Unload(false) releases the bundle but keeps the asset just loaded, so the GameObject
			// passed to the callback stays usable.
			mAssetBundleRequest.assetBundle.Unload(false);
			// mRoutine is cleared before the callback, so a Cancel made from inside the callback
			// does not call back a second time with null.
			mRoutine = null;
            if (request.isDone && request.asset != null)
            {
                callback(request.asset as GameObject);
            }
            else
            {
                callback(null);
            }
        }
        else
        {
            if (mAssetBundleRequest.assetBundle != null)
            {
                mAssetBundleRequest.assetBundle.Unload(false);
            }
            mRoutine = null;
            callback(null);
        }
    }
    public string GetPath(string name)
    {
        string path = m_assetPath + name;
        if (usePrefabData != null && usePrefabData.Invoke())
        {
            path = DevicePath.GetPrefabAssetBunldeFilePath() + name;
        }
        UnityEngine.Debug.Log("加载：" + path);
        return path;
    }
    public bool existBundelName(string name)
    {
        
        if (usePrefabData != null && usePrefabData.Invoke())
        {
            // When prefab data is in use, the bundle is assumed to exist without checking the
            // disk.
            return true;
        }
        string path = m_assetPath + name + assetTail;
        return File.Exists(path);
        
    }





}
