/*
 * Data beans for a version list reply: each SkuVersion describes one downloadable build with its
 * checksum, platform and supported version-code range.
 */
using System;
using System.Collections.Generic;

public class SkuVersion:BaseBean {
    public int id;
    public int versionNo;
    public string skuName;
    public int goodsId;
    public int productId;
    public string downloadUrl;
    public Int64 createTime;
    public Int64 updateTime;
    public string md5;
    public string platform;
    public int minVersionCode;
    public int maxVersionCode;
    public string modelType;
}

public class SkuVersionList : BaseBean {
    public List<SkuVersion> list;
    public string confDownloadUrl;
}
