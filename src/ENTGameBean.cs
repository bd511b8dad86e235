/*
 * Data holders for games. ENTGameBean is the game shape that ENTCommonItem tags as history on tap,
 * and ENTGamelistBean groups an IP's games. ENTGameDtoBean adds the flags the game list uses to
 * choose the cell kind and the badge.
 */
using System.Collections.Generic;

/// <summary>
/// E n t game bean.
/// </summary>
public class ENTGameBean : BaseBean
{
    public int id;

	public string name;

	public string packageName;

	public string url;

	public PicsBean pics;

	public string desc;

    public bool isH5;

    public string readyDownloadPic;

    public bool isRecommend;
}

/// <summary>
/// E n t gamelist bean.
/// </summary>
public class ENTGamelistBean
{
	public int id;

	public string ipLogo;

	public string name;

    public string ipDefGame;

    public string defGamePic;

	public List<ENTGameDtoBean> games;

    public bool isH5;
}

/// <summary>
/// E n t game dto bean.
/// </summary>
public class ENTGameDtoBean
{
	public int id;

	public string name;

	public string packageName;

    public string url; 

	public PicsBean pics;

	public string desc;

	public bool isH5;

    public string readyDownloadPic;

    public string defGamePic;

    /// <summary>
    /// isRecent and isIP choose the cell prefab, type and size in ENTGameScrollAdapter, with
    /// isRecent checked first.
    /// </summary>
    public bool isIP;

    public bool isRecent;

    /// <summary>
    /// ENTCommonItem reads these two names as spelled here, and history wins over recommended when
    /// both are set.
    /// </summary>
    public bool isHistroy;

    public bool isRecommand;
}
