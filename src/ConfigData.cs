/*
 * Loads the app's configuration from several XML resources into one shared ConfigData instance and
 * answers level lookups from it. XMLLoad reads ProductConfig first, creating a CProduct per pid,
 * and then attaches videos, animation details, games and shop items to those products. It then
 * reads ExpConfig into levelConfig, AreaConfig into a province, city and area tree under china,
 * and TaskRewardConfig into the daily and one-time reward tables. GetLevelByExp, which GameData
 * calls whenever experience changes, depends on levelConfig being filled, so XMLLoad must run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Config 文件 data表现 以及一些增删改的操作  
/// </summary>
public class ConfigData
{
    /// <summary>
    /// Stays false until every section has been read; an exception anywhere in XMLLoad leaves it
    /// false.
    /// </summary>
    public bool isConfReadOK = false;
    public const string version = "1.5.1";
    /// <summary>
    /// Single shared instance; GameData reads level thresholds and daily-task limits through it.
    /// </summary>
    public static ConfigData instance = new ConfigData();
    public static string serverIP = (System.Environment.GetEnvironmentVariable("SOLRIVAN_SOCKET") ?? "203.0.113.10:6678").Split(':')[0];
    public static int serverPort = int.Parse((System.Environment.GetEnvironmentVariable("SOLRIVAN_SOCKET") ?? "203.0.113.10:6678").Split(':')[1]);
    public static string auth_key = "YOUR_AUTH_KEY";
    public static Language LANGUAGE = Language.ZH_CN;
    public Dictionary<int, CProduct> productsConfig = new Dictionary<int, CProduct>();
    /// <summary>
    /// Reverse lookup from product name to pid, filled from the same RootConfig rows as
    /// productsConfig; a repeated name keeps the last pid read.
    /// </summary>
    public Dictionary<string, int> pidDic = new Dictionary<string, int>();
    /// <summary>
    /// Keyed by task type; GameData.CompleteDailyTask reads maxCnt here to cap how often a task is
    /// reported.
    /// </summary>
    public Dictionary<int, CTaskReward> dailyTaskConfig = new Dictionary<int, CTaskReward>();
    /// <summary>
    /// Keyed by task type; XMLLoad never reads a count for these rows, so their maxCnt stays 0.
    /// </summary>
    public Dictionary<int, CTaskReward> onceTaskConfig = new Dictionary<int, CTaskReward>();
    public List<CLevel> levelConfig = new List<CLevel>();
    /// <summary>
    /// Root of the region tree: its children are provinces, their children cities, and theirs
    /// areas.
    /// </summary>
    public CPlace china = new CPlace();

    /// <summary>
    /// Display names keyed by video type code, the same codes used as keys in
    /// CProduct.videosConfig.
    /// </summary>
    public Dictionary<int, string> videoTypeNames = new Dictionary<int, string>()
    {
        {  1, "动画片" },
        {  2, "片花" },
        {  3, "栏目" },
        {  4, "玩法视频" }
    };

    /// <summary>
    /// Rebuilds the config tables from the XML resources. The product list must be read first,
    /// because the video, animation, game and shop rows find their product with
    /// productsConfig[pid], which throws KeyNotFoundException for a pid that RootConfig did not
    /// list.
    /// </summary>
    public void XMLLoad()
    {
        string strName = "en_name", strDesc = "en_desc";
        if (LANGUAGE == Language.EN_US)
        {
            strName = "en_name";
            strDesc = "en_desc";
        }
        else if (LANGUAGE == Language.ZH_CN)
        {
            strName = "zh_name";
            strDesc = "zh_desc";
        }
        // Clearing these lets XMLLoad run again without keeping products, levels, regions or task
        // rewards from an earlier load.
        pidDic.Clear();
        productsConfig.Clear();
        levelConfig.Clear();
        dailyTaskConfig.Clear();
        onceTaskConfig.Clear();
        china = new CPlace();

        //读取多产品配置文件
        XmlElementRead.LoadXML("ProductConfig");
        // ProductConfig holds several sections; each is chosen with ReadConfig, and its rows are
        // then visited by index, each row selected before its fields are read.
        XmlElementRead.ReadConfig("RootConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++)
        {
            XmlElementRead.ReadElementByIndex(i);
            int pid = XmlElementRead.ReadInt("pid");
            string pName = XmlElementRead.ReadString("name");
            // A repeated pid in RootConfig replaces the earlier entry.
            productsConfig[pid] = new CProduct();
            productsConfig[pid].name = pName;
            pidDic[pName] = pid;
        }

        //读取视频配置文件
        XmlElementRead.ReadConfig("VideoLinkConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++)
        {
            XmlElementRead.ReadElementByIndex(i);
            CVideoItem info = new CVideoItem();

            int type = XmlElementRead.ReadInt("type");
            int pid = XmlElementRead.ReadInt("pid");

            // Videos are grouped per product by type. The sorted dictionary yields types in
            // ascending order when iterated, and videos within one type keep their file order.
            SortedDictionary<int, List<CVideoItem>> infoTab;
            infoTab = productsConfig[pid].videosConfig;
            List<CVideoItem> vList;
            // The first video of a type creates the list for that type.
            if (!infoTab.TryGetValue(type, out vList))
            {
                vList = new List<CVideoItem>();
                infoTab.Add(type, vList);
            }

            info.name = XmlElementRead.ReadString("name");
            info.id = XmlElementRead.ReadInt("id");
            info.url = XmlElementRead.ReadString("url");
            vList.Add(info);
        }


        //读取动画详情配置文件
        XmlElementRead.ReadConfig("AnimationConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++)
        {
            XmlElementRead.ReadElementByIndex(i);
            CAnimation info = new CAnimation();
            info.pid = XmlElementRead.ReadInt("pid");
            info.name = XmlElementRead.ReadString("name");
            info.language = XmlElementRead.ReadString("language");
            info.mark = XmlElementRead.ReadString("mark");
            info.type = XmlElementRead.ReadString("type");
            info.year = XmlElementRead.ReadInt("year");
            info.desc = XmlElementRead.ReadString("desc");
            info.count = XmlElementRead.ReadInt("count");
            info.area = XmlElementRead.ReadString("area");

            int pid = XmlElementRead.ReadInt("pid");
            // Each product holds one animation record, so a later row for the same pid replaces
            // it.
            productsConfig[pid].m_anim = info;
        }
        //读取游戏详情配置文件
        //新的游戏从GameConfig文件读取
        XmlElementRead.ReadConfig("GameConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++)
        {
            XmlElementRead.ReadElementByIndex(i);
            CGameItem info = new CGameItem();
            info.gid = XmlElementRead.ReadInt("gid");
            info.name = XmlElementRead.ReadString("name");
            info.androidUrl = XmlElementRead.ReadString("androidUrl");
            info.iosUrl = XmlElementRead.ReadString("iosUrl");
            info.pkgName = XmlElementRead.ReadString("pkgName");
            info.sDesc = XmlElementRead.ReadString("sDesc");
            info.lDesc = XmlElementRead.ReadString("lDesc");
            info.size = XmlElementRead.ReadString("size");
            int type = XmlElementRead.ReadInt("type");
            int pId = XmlElementRead.ReadInt("pid");
            // Type 1 rows go to gamesConfig and type 2 rows to arGamesConfig, while a type 3 row
            // becomes the single ptGame, the last such row winning; rows of any other type are
            // read but discarded.
            if (type == 1)
            {
                productsConfig[pId].gamesConfig.Add(info);
            }
            else if (type == 2)
            {
                productsConfig[pId].arGamesConfig.Add(info);
            }
            else if (type == 3)
            {
                productsConfig[pId].ptGame = info;
            }
        }
        //读取商城配置文件
        XmlElementRead.ReadConfig("ShopConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++)
        {
            XmlElementRead.ReadElementByIndex(i);
            CShopItem info = new CShopItem();
            info.id = XmlElementRead.ReadString("itemId");
            info.url = XmlElementRead.ReadString("url");

            int pid = XmlElementRead.ReadInt("pid");
            // One shop item per product; a later row for the same pid replaces it.
            productsConfig[pid].pShopItem = info;
        }


        //读取宝宝等级经验配置文件
        XmlElementRead.UnLoadXML();
        // The product file is released before the experience table is opened, and each later file
        // is likewise unloaded before the next one is loaded.
        XmlElementRead.LoadXML("ExpConfig");
        XmlElementRead.ReadConfig("Config");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++)
        {
            XmlElementRead.ReadElementByIndex(i);
            CLevel info = new CLevel();
            info.level = XmlElementRead.ReadInt("level");
            info.exp = XmlElementRead.ReadInt("exp");
            // Rows are appended in file order, and GetLevelByExp searches them in that order.
            levelConfig.Add(info);
        }

        //读取地区信息
        XmlElementRead.UnLoadXML();
        XmlElementRead.LoadXML("AreaConfig");
        XmlElementRead.ReadConfig("Config");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++)
        {
            XmlElementRead.ReadElementByIndex(i);
            // InsertGet reuses an existing province or city, so rows that share them build a
            // single branch. Insert adds the area and throws ArgumentException if that area
            // already exists under the same city.
            china.InsertGet(XmlElementRead.ReadString("province"))
                .InsertGet(XmlElementRead.ReadString("city"))
                .Insert(XmlElementRead.ReadString("area"));
        }
        //读取任务奖励配置文件
        XmlElementRead.UnLoadXML();
        XmlElementRead.LoadXML("TaskRewardConfig");
        XmlElementRead.ReadConfig("DailyTaskConfig");
        CTaskReward dRewardInfo;
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++)
        {
            XmlElementRead.ReadElementByIndex(i);
            dRewardInfo = new CTaskReward();
            dRewardInfo.type = XmlElementRead.ReadInt("type");
            dRewardInfo.name = XmlElementRead.ReadString("name");
            dRewardInfo.vExp = XmlElementRead.ReadInt("vExp");
            dRewardInfo.vScore = XmlElementRead.ReadInt("vScore");
            dRewardInfo.nExp = XmlElementRead.ReadInt("nExp");
            dRewardInfo.nScore = XmlElementRead.ReadInt("nScore");
            dRewardInfo.maxCnt = XmlElementRead.ReadInt("count");
            // Dictionary.Add throws ArgumentException on a repeated type, so each daily task type
            // must appear once in the file.
            dailyTaskConfig.Add(dRewardInfo.type, dRewardInfo);
        }

        XmlElementRead.ReadConfig("OnceTaskConfig");
        CTaskReward onceRewardInfo;
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++)
        {
            XmlElementRead.ReadElementByIndex(i);
            onceRewardInfo = new CTaskReward();
            onceRewardInfo.type = XmlElementRead.ReadInt("type");
            onceRewardInfo.name = XmlElementRead.ReadString("name");
            onceRewardInfo.vExp = XmlElementRead.ReadInt("vExp");
            onceRewardInfo.vScore = XmlElementRead.ReadInt("vScore");
            onceRewardInfo.nExp = XmlElementRead.ReadInt("nExp");
            onceRewardInfo.nScore = XmlElementRead.ReadInt("nScore");
            // As with daily tasks, a repeated type throws ArgumentException.
            onceTaskConfig.Add(onceRewardInfo.type, onceRewardInfo);
        }

        XmlElementRead.UnLoadXML();
        // Set only after the last file is unloaded, so true means every section loaded without an
        // exception.
        isConfReadOK = true;
    }

    /// <summary>
    /// Scans levelConfig from the last entry down for the first threshold strictly below exp and
    /// returns that entry with a following one; GameData uses element 1 as the current level and
    /// next threshold, and element 0 as the previous threshold. Example with entries
    /// (1,0),(2,100),(3,300),(4,600) and exp 150: indexes 3 and 2 fail, index 1 matches, and
    /// index 2 follows (the last row is paired with itself), giving (2,100) and (3,300).
    /// </summary>
    public CLevel[] GetLevelByExp(int exp)
    {
        for (int i = levelConfig.Count - 1; i >= 0; i--)
        {
            if (exp > levelConfig[i].exp)
            {
                return new CLevel[] { levelConfig[i], levelConfig[System.Math.Min(i + 1, levelConfig.Count - 1)] };
            }
        }
        // Reached when exp is not above any threshold, for example exp 0 with a first threshold of
        // 0, because the test is strict; it returns a new level 0 entry with exp 0 together with
        // the first row.
        return new CLevel[] { new CLevel(0, 0), levelConfig[0] };
    }

    public class CVideoItem
    {
        public int id = 0;
        public string name = null;
        public string url = null;
    }

    public class CAnimation
    {
        public int pid = 0;
        public string name = null;
        public int year = 0;
        public string mark = null;
        public string area = null;
        public string type = null;
        public string language = null;
        public int count = 0;
        public string desc = null;
    }

    public class CGameItem
    {
        public int gid = 0;
        public string name = null;
        public string pkgName = null;
        public string androidUrl = null;
        public string iosUrl = null;
        public string sDesc = null;
        public string lDesc = null;
        public string size = null;
    }

    public class CShopItem
    {
        public string id;
        public string url;
    }

    /// <summary>
    /// Collects one product's content. The animation, ptGame and shop item stay null when no row
    /// names this product, while the lists stay empty.
    /// </summary>
    public class CProduct
    {
        public int pid = 0;
        public string name = null;

        public CAnimation m_anim = null;
        public SortedDictionary<int, List<CVideoItem>> videosConfig = new SortedDictionary<int, List<CVideoItem>>();

        public CGameItem ptGame = null;
        public List<CGameItem> gamesConfig = new List<CGameItem>();
        public List<CGameItem> arGamesConfig = new List<CGameItem>();
        public CShopItem pShopItem = null;
    }

    /// <summary>
    /// One row of the experience table; the two-argument constructor lets GetLevelByExp build a
    /// level 0 entry.
    /// </summary>
    public class CLevel
    {
        public int level = 0;
        public int exp = 0;

        public CLevel() { }
        public CLevel(int level, int exp)
        {
            this.level = level;
            this.exp = exp;
        }
    }

    /// <summary>
    /// 地区
    /// </summary>
    public class CPlace
    {
        public string name = null;

        public CPlace()
        {
        }

        public CPlace(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Names of the direct children, built once on first read and then cached, so places
        /// inserted after that first read are not listed.
        /// </summary>
        public List<string> subNames
        {
            get
            {
                if (_subNames == null)
                {
                    _subNames = new List<string>(subPlaces.Keys);
                }
                return _subNames;
            }
        }

        private List<string> _subNames = null;
        /// <summary>
        /// Children keyed by name; names need to be unique only among siblings.
        /// </summary>
        private Dictionary<string, CPlace> subPlaces = new Dictionary<string, CPlace>();

        /// <summary>
        /// Returns the existing child with this name, or creates and adds one, so many rows can
        /// share the same province or city.
        /// </summary>
        public CPlace InsertGet(string placeName)
        {
            CPlace place;
            if (!subPlaces.TryGetValue(placeName, out place))
            {
                place = new CPlace(placeName);
                subPlaces.Add(placeName, place);
            }
            return place;
        }

        /// <summary>
        /// Adds a leaf child without checking first, so Dictionary.Add throws on a duplicate name.
        /// </summary>
        public void Insert(string placeName)
        {
            subPlaces.Add(placeName, new CPlace(placeName));
        }

        public CPlace this[string placeName]
        {
            // Throws KeyNotFoundException for an unknown name instead of returning null.
            get { return subPlaces[placeName]; }
        }
    }

    /// <summary>
    /// A struct, so an entry read from a reward table is a copy, and changing it leaves the stored
    /// entry unchanged.
    /// </summary>
    public struct CTaskReward
    {
        public int type;
        public string name;
        public int nExp;
        public int vExp;
        public int nScore;
        public int vScore;
        public int maxCnt;
    }
}
