/*
 * Data holders for IP content: a ToyIPBean carries a list of Product entries plus a separate
 * count, and each Product may carry a GameInfo and a skuList of Goods. Nothing here keeps count in
 * step with list.Count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToyIPBean : BaseBean
{
    /// <summary>
    /// IPListZoomCtrl.LoadData copies this list rather than changing it.
    /// </summary>
    public List<Product> list;
    public int count;
}

public class Goods : BaseBean
{
    public int id;
    public string assetBundleNum;
    public string namePic;
    public string mainPic;
    public string name;
    public string playVideo;
    public bool hasPlayVideo;
    public bool hasPlayUrl;
    public string payUrl;
    public bool owned;
    public string code;
    public bool hasToy;
    public int toyId;
}

public class Product : BaseBean
{
    public int id;
    public string name;
    public int typeId;
    public string pic;
    public bool hasVideo;
    public string videoUrl;
    public bool hasGame;
    public GameInfo info;
    public bool hasAr;
    public string arUrl;
    public string ipCode;
    public bool hasSports;
    public string ipSloganSound;
    public bool isHightlightBuy;
    public List<Goods> skuList;
}

public class GameInfo
{
    public int id;
    public string url;
    public string mainImg;
    public string name;
    public bool isH5;
    public string readyDownloadPic;
    public string packageName;
}
