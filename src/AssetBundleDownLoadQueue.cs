/*
 * Runs in the background to keep downloaded asset bundle files in step with the server's version
 * list. A lazily created singleton component lives on a persistent GameObject. Once started, it
 * checks one minute after Start, every two hours after that, and whenever the app regains focus.
 * Each check asks ABVersionManager to merge versions, deletes and downloads again the bundles the
 * server reported, and downloads any other known bundle whose file is missing. Downloads go
 * through BestHttpImpl and are stored in the bundle folder by ABLRUDiscCache.
 */
using System.Collections.Generic;
using System.IO;
using AssemblyCSharp;
using UnityEngine;
using UnityImageLoader.Cache;
using UnityImageLoader.Http;

public class AssetBundleDownLoadQueue : MonoBehaviour {
   
    private static AssetBundleDownLoadQueue _instance;
    /// <summary>
    /// Creates the GameObject on first access and marks it DontDestroyOnLoad, so scene changes keep
    /// the scheduled checks alive.
    /// </summary>
    public static AssetBundleDownLoadQueue instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObject = new GameObject("AssetBundleDownLoadQueue");
                _instance = gameObject.AddComponent<AssetBundleDownLoadQueue>();
                DontDestroyOnLoad(gameObject);
            }

            return _instance;
        }
    }


    /// <summary>
    /// Reading instance is enough to create the component; Init gives callers an explicit entry
    /// point for that.
    /// </summary>
    public static AssetBundleDownLoadQueue Init()
    {
        return instance;
    }

    private BestHttpImpl httpDownload;

    void Start(){
        httpDownload = new BestHttpImpl();
        // 2 * 3600 = 7200 seconds, so the check repeats every two hours; the separate Invoke adds
        // a first check after 60 seconds.
        float interval = 2 * 3600;
        // Invoke and InvokeRepeating look the method up by its name string, so renaming
        // UpdateAssetBunbleInQueue would quietly stop the schedule.
        InvokeRepeating("UpdateAssetBunbleInQueue",interval,interval);
        Invoke("UpdateAssetBunbleInQueue", 60);
    }

    void OnApplicationFocus(bool focus){
        if (focus)
        {
            // Each time focus is regained, an extra check runs in addition to the timed ones.
            UpdateAssetBunbleInQueue();
            Debug.Log("-------------------------------------程序进入前台----------------------------------------");
        }
    }


    
    private AbstractDiscCache _discCache;
    private AbstractDiscCache discCache
    {
        get
        {
            
            if (_discCache == null)
            {
                string path = DevicePath.GetAssetBunldeFilePath();
                // The folder must exist before ABLRUDiscCache writes into it, because
                // File.WriteAllBytes does not create directories.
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

    public void UpdateAssetBunbleInQueue() {
        BestHTTP.HTTPManager.OnQuit();
        ABVersionManager.instance.GetAssetBundlVersion((SkuVersionList listBean, List<SkuVersion> oldVersionList, List<SkuVersion> newVersionList, ErrorBean errorBean) =>
        {
            // A non-empty list means the reply carried entries; an empty or null list, including
            // every error, falls to the else branch, which does nothing when listBean is null.
            if (newVersionList != null && newVersionList.Count > 0)
            {

                foreach (SkuVersion newVersion in newVersionList)
                {

                    string newPath = DevicePath.GetAssetBunldeFilePath() + newVersion.skuName + ".ab";
                    if (IsInsideBundleFolder(newPath))
                    {
                        // The old file is removed before the download starts, so a failed download
                        // leaves no earlier copy under that name.
                        File.Delete(newPath);
                    }
                    downloadAB(newVersion.downloadUrl, newVersion.skuName);

                }
                // oldVersionList holds the local entries the reply did not replace; only those
                // missing on disk are fetched.
                foreach (SkuVersion oldVersion in oldVersionList)
                {
                    if (!File.Exists(DevicePath.GetAssetBunldeFilePath() + oldVersion.skuName + ".ab"))
                    {

                        downloadAB(oldVersion.downloadUrl, oldVersion.skuName);
                    }
                }

            }
            else if (listBean != null && listBean.list != null)
            {
                foreach (SkuVersion version in listBean.list)
                {
                    if (!File.Exists(DevicePath.GetAssetBunldeFilePath() + version.skuName + ".ab"))
                    {
                        downloadAB(version.downloadUrl, version.skuName);
                    }
                }
            }
        });
    }
    private static bool IsInsideBundleFolder(string path)
    {
        string basePath = DevicePath.GetAssetBunldeFilePath();
        if (string.IsNullOrEmpty(basePath))
        {
            basePath = "." + Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(path).StartsWith(Path.GetFullPath(basePath), System.StringComparison.Ordinal);
    }
    /// <summary>
    /// Failed downloads are dropped without a retry; a later check fetches the bundle again,
    /// because its file is still missing.
    /// </summary>
    private void downloadAB(string url,string name){
        httpDownload.Get(url, (byte[] response, int statusCode, bool isSuccess) => {
            if (isSuccess) { 
                discCache.Set(name+".ab", response);
            }
        }, null);
    }

}
