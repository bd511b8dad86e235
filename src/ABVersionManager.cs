/*
 * Keeps the locally known list of asset bundle versions, stored as JSON in PlayerPrefs under the
 * skuVersion key, and reconciles it with the server. A lazily created singleton loads the stored
 * list when constructed. GetAssetBundlVersion posts the known entries plus the runtime platform,
 * merges the reply by goodsId, deletes bundle files of replaced entries, saves the merged list and
 * reports it to the caller with the untouched old entries and the new server entries. The lookups
 * read the in-memory list and the bundle folder.
 */
using System;
using LitJson;
using System.Collections.Generic;
using System.IO;
using AssemblyCSharp;
using UnityEngine;

public class ABVersionManager : BaseModel
{
    public const string skuVersion = "skuVersion";

    private static ABVersionManager _instance;
    /// <summary>
    /// Null until a stored list or a successful reply supplies one; each merge replaces it with a
    /// new object.
    /// </summary>
    public SkuVersionList mVersionList = null;

    public ABVersionManager(){
        string strVersionList = UnityEngine.PlayerPrefs.GetString(skuVersion);
        if (strVersionList != null)
        {
            mVersionList = SOLRIVANJsonUtils.DeserializeWithString<SkuVersionList>(strVersionList);
        }
    }
    /// <summary>
    /// The first access constructs the instance and so reads PlayerPrefs; later accesses reuse that
    /// object.
    /// </summary>
    public static ABVersionManager instance {
        get{
            if (_instance == null) {
                _instance = new ABVersionManager ();
            }
            return _instance;
        }
    }

   
    
   

    /**
     * 获取资源包列表
     */
    public void GetAssetBundlVersion(Action<SkuVersionList, List<SkuVersion>, List<SkuVersion>, ErrorBean> callback)
    {
        // The body mirrors each known entry as a dictionary; with no known list an empty list is
        // sent, so the request still carries a list key.
        Dictionary<string, System.Object> dic = null;
        if (mVersionList != null)
        {
            JsonData jsonData = SOLRIVANJsonUtils.UnDeserializeToJsonData(mVersionList);
            JsonData versionList = jsonData["list"];
            List<Dictionary<string, System.Object>> list = new List<Dictionary<string, object>>();
            // Every field is parsed again from the serialized JSON; a non-numeric value makes
            // int.Parse or long.Parse throw, so no request is sent.
            for (int i = 0; i < versionList.Count; ++i) {
                Dictionary<string, System.Object> data = new Dictionary<string, object>();
                int id = int.Parse(versionList[i]["id"].ToString());
                data.Add("id",id);
                int versionNo = int.Parse(versionList[i]["versionNo"].ToString());
                data.Add("versionNo",versionNo);
                string skuName = versionList[i]["skuName"].ToString();
                data.Add("skuName",skuName);
                int goodsId = int.Parse(versionList[i]["goodsId"].ToString());
                data.Add("goodsId",goodsId);
                int productId = int.Parse(versionList[i]["productId"].ToString());
                data.Add("productId",productId);
                string downloadUrl = versionList[i]["downloadUrl"].ToString();
                data.Add("downloadUrl",downloadUrl);
                long createTime = long.Parse(versionList[i]["createTime"].ToString());
                data.Add("createTime",createTime);
                long updateTime = long.Parse(versionList[i]["updateTime"].ToString());
                data.Add("updateTime",updateTime);
                string md5 = versionList[i]["md5"].ToString();
                data.Add("md5",md5);
                string platform = versionList[i]["platform"].ToString();
                data.Add("platform",platform);
                int minVersionCode = int.Parse(versionList[i]["minVersionCode"].ToString());
                data.Add("minVersionCode",minVersionCode);
                int maxVersionCode = int.Parse(versionList[i]["maxVersionCode"].ToString());
                data.Add("maxVersionCode",maxVersionCode);
                list.Add(data);
            }
            dic = new Dictionary<string, System.Object>();
            dic.Add("list", list);
        }
        else {
            dic = new Dictionary<string, System.Object>();
            dic.Add("list", new List<Dictionary<string, System.Object>>());
        }
        // Added in both branches, so the platform from DevicePath is always part of the request.
        dic.Add("platform",DevicePath.GetRuntimeCaller());
        SOLRIVANCommonHttp cSOLRIVANCommonHttp = new SOLRIVANCommonHttp();
        cSOLRIVANCommonHttp.Post(SystemConfig.URIGetSkuVersionList, dic, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                SkuVersionList serviceListBean =SOLRIVANJsonUtils.Deserialize< SkuVersionList>(jsonData);
                // outData ends up holding the local entries the reply does not replace; it stays
                // empty when there was no local list.
                List<SkuVersion> outData = new List<SkuVersion>();
                if (mVersionList != null)
                {
                    outData.AddRange(mVersionList.list);

                    // An empty reply list leaves mVersionList as it was, so outData then holds
                    // every local entry.
                    if (serviceListBean != null && serviceListBean.list.Count > 0)
                    {
                        SkuVersionList listData = new SkuVersionList();
                        listData.confDownloadUrl = serviceListBean.confDownloadUrl;
                        listData.list = new List<SkuVersion>(mVersionList.list);
                        // Example: local goodsIds 1 and 2, reply goodsIds 2 and 3; local 2's file
                        // is deleted and it is dropped, giving a merged list of 1, new 2 and 3,
                        // and outData of 1.
                        foreach (SkuVersion sversion in serviceListBean.list)
                        {
                            SkuVersion rmv = null;
                            // Only the first local entry with a matching goodsId is replaced for
                            // each server entry.
                            foreach (SkuVersion version in mVersionList.list)
                            {
                                if (version.goodsId == sversion.goodsId)
                                {
                                    rmv = version;
                                    break;
                                }
                            }
                            
                            if (rmv != null) {
                                // The file name comes from the old entry's skuName, so the old
                                // file is deleted even if the new entry uses another skuName.
                                string rmvPath = DevicePath.GetAssetBunldeFilePath() + rmv.skuName + ".ab";
                                // When skuName would resolve outside the bundle folder, the delete
                                // is skipped, but the entry is still removed from both lists.
                                if (IsInsideBundleFolder(rmvPath))
                                {
                                    File.Delete(rmvPath);
                                }
                                listData.list.Remove(rmv);
                                outData.Remove(rmv);
                            }
                         
                            listData.list.Add(sversion);

                        }
                        // confDownloadUrl is taken from the reply only on this path; when the
                        // reply list is empty the old object and its URL stay.
                        mVersionList = listData;

                    }
                }
                else
                {
                    // With no local list the reply is adopted as it is, and outData stays empty.
                    mVersionList = serviceListBean;
                }
                // The list is written back to PlayerPrefs on every success, even when nothing
                // changed.
                string mVersionListStr =SOLRIVANJsonUtils.UnDeserialize(mVersionList);
                UnityEngine.PlayerPrefs.SetString(skuVersion,mVersionListStr);
                // The third argument is the raw reply list, which AssetBundleDownLoadQueue treats
                // as bundles to delete and fetch again.
                callback(mVersionList, outData, serviceListBean != null ? serviceListBean.list : null, null);

            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, null, null, errorBean);

            }
            else
            {
          
                // Any result other than Success or Failure is reported as code 500 with a fixed
                // message.
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, null, null, errorBean);

            }
        });
    }

    /// <summary>
    /// An empty bundle path falls back to the current directory; full paths are compared by ordinal
    /// prefix.
    /// </summary>
    private static bool IsInsideBundleFolder(string path)
    {
        string basePath = DevicePath.GetAssetBunldeFilePath();
        if (string.IsNullOrEmpty(basePath))
        {
            basePath = "." + Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(path).StartsWith(Path.GetFullPath(basePath), StringComparison.Ordinal);
    }

    /**
     * 通过id获取bundle版本信息
     */
    public SkuVersion getVersionWithSkuId(int skuId){
        // The argument is compared with goodsId; the first match wins, and null means no list or
        // no match.
        if (mVersionList != null)
        {
            foreach (SkuVersion version in mVersionList.list)
            {
                if (version.goodsId == skuId)
                {
                    return version;
                }
            }
        }
        return null;
    }
    /**
     * 判断是否存在集合bundel资源
     */
    public bool existBundelWithSkuId(int skuId) {
        // True only when an entry exists and its skuName plus ".ab" file is in the bundle folder;
        // the file's content and version are not checked.
        SkuVersion version = getVersionWithSkuId(skuId);
        if (version != null)
        {
            return File.Exists(DevicePath.GetAssetBunldeFilePath() + version.skuName + ".ab");
        }
        return false;
    }

    
}
