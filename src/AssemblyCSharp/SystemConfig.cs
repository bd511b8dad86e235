/*
 * Collects server endpoint paths as string constants, alongside small shared data types: a holder
 * for picture URL variants, a base model with a result enum, a generic list bean carrying a count
 * and a list, and an error bean with a code and a message. The paths are relative and each begins
 * with a slash. ABVersionManager posts to URIGetSkuVersionList through SOLRIVANCommonHttp and
 * builds ErrorBean values when a call does not succeed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All members are const, so their values are compiled into every referencing assembly; changing a
/// path means rebuilding those callers, and no path can be switched at run time.
/// </summary>
public class SystemConfig {

    //游戏推荐
    public const string URIENTGameRecommend = "/game/getRecommend";
    //热门游戏
    public const string URIENTGameHot = "/game/getHot";

    //历史记录
    public const string URIGameHistory = "/user/getPlayGameHistory";

    //游戏下的主题
    public const string URIGameTopics = "/game/getGameTopics";

    /**根据ip拉去盲盒玩具信息*/
    public const string URIGetToyListByIp = "/toy/getToyListByIp";

    /***获取玩具对应的话题标签列表*/
    public const string URIGetRecToy = "/toy/getRecToy";

    //猜价格请求
    public const string URIGuessBuy = "/toy/guessBuy";

    //课堂推荐
    public const string URIENTMovieRecommend = "/video/getRecommendAlbum";
    //热门课堂
    public const string URIENTMovieHot = "/video/getHotAlbum";

    //课堂历史记录
    public const string URIMovieHistory = "/user/getVideoHistory";

    //根据专辑id获取播放列表
    public const string URIAlbumPlaylist = "/video/getAlbumPlaylist";

    //根据专辑id获取专辑的详细信息
    public const string URIGetAlbumById = "/video/getAlbumById";



    //盲盒推荐
    public const string URIENTToyRecommend = "/toy/getRecommend";
    //热门盲盒
    public const string URIENTToyHot = "/toy/getHot";
    //合箱概率
    public const string URIAdjustPredict = "/toy/adjustPredict";
    

    //盲盒视频
    public const string URIENTToyMovie = "/video/getPlayVideo";
    //盲盒视频历史
    public const string URIToyMovieHistory = "/user/getPlayVideoHistory";

    //播放专辑列表
    public const string URIENTToyMovieList = "/video/getPlayVideoPlaylist";

    //播放专辑的视频信息
    public const string URIENTToyMovieByPlaylistId = "/video/getVideoByPlaylistId";

    /**android 首次启动*/
    public const string URISetUp = "/app/setup";
    /**获取用户信息*/
    public const string URIGetUserInfo = "/user/get";
    /**qqopenid注册用户登录*/
    public const string URILoginByRegedQQ = "/user/loginByRegedQQ";
    //登录换绑定
    public const string URISwitchAccount = "/user/switchAccount";
    /**账户注册*/
    public const string URICompleteReg = "/user/completeReg";
    /**通过qq注册*/
    public const string URICompleteRegByQQ = "/user/completeRegByQQ";
    /**修改用户密码*/
    public const string URIModifyPwd = "/user/modifyPwd";
    /**获取密保问题*/
    public const string URIGetPwdTips = "/user/getPwdTips";
    /**获取用户默认头像*/
    public const string URIGetDefaultAvatars = "/user/getDefaultAvatars";
    /**设置用户头像*/
    public const string URISetAvatar = "/user/setAvatar";
    //获取sessionid
    public const string UIRRefreshSessionId = "/user/loginByUserId";
    /**用户观看视频*/
    public const string URIWatchVideo = "/user/watchVideo";
    /**玩家玩游戏*/
    public const string URIPlayGame = "/user/playGame";
    /**用户注册*/
    public const string URIRegister = "/user/register";
    /**专辑详情获取视频集列表*/
    public const string URIVideosSetsList = "/video/getVideosByAlbum";
    /**标签相关的内容列表*/
    public const string URIRelContentList = "/tag/listRelContent";
    /**绑定极光推送设备ID*/
    public const string URIBindRegId = "/user/bindRegId";
    /**根据月份或在某天签到*/
    public const string URISignByMonth = "/sign/byMonth";
    /**根据月份获取获奖励视频列表*/
    public const string URISignRewardList = "/sign/getMonthRewardList";

    //线下对战
    public const string URIScan = "/code/scan";

    /// <summary>
    /// 通过SKU查询所属专区信息
    /// </summary>
    public const string URIGetBrandZoneIdByProduct = "/product/getBrandZoneIdByProduct";

    /// <summary>
    /// 尝试激活商品
    /// </summary>
    public const string URIToyActive = "/user/activateGoods";


    // 线下对战[GET]
    /// <summary>
    /// 可用于对战的商品列表
    /// </summary>
    public const string URIGetBattleToy = "/offLineBattle/getBattleToys";

    // 线下对战[POST]
    /// <summary>
    /// 扫描可线下对战的玩具信息
    /// </summary>
    public const string URIBattleScan = "/offLineBattle/battleScan";

    // 线下对战[POST]
    /// <summary>
    /// 开始对战
    /// </summary>
    public const string URIBattleStart = "/offLineBattle/startBattle";

    // 线下对战[POST]
    /// <summary>
    /// 当玩家A对战胜利时玩家A触发的扫描接口
    /// </summary>
    public const string URIVictoryScan = "/offLineBattle/victoryScan";

    // 线下对战[POST]
    /// <summary>
    /// 购买对战技能(目前改成使用物流券进行购买)
    /// </summary>
    public const string URIBuySoulPower = "/offLineBattle/buySoulpower";

    // 线下对战[POST]
    /// <summary>
    /// 练习模式eg：模拟人机对战[GET]
    /// </summary>
    public const string URIGyroPractice = "/offLineBattle/practice";

    // 线下对战[POST]
    /// <summary>
    /// 主页参战人数统计[GET]
    /// </summary>
    public const string URIGetRegionCode = "/offLineBattle/getRegion";

    // 线下对战[GET]
    /// <summary>
    /// 排行榜
    /// </summary>
    public const string URIGetTopList = "/offLineBattle/getTopList";

    // 线下对战[GET]
    /// <summary>
    /// 我的战绩
    /// </summary>
    public const string URIGetMyList = "/offLineBattle/getMyList";

    // 线下对战[GET]
    /// <summary>
    /// 删除战绩
    /// </summary>
    public const string URIDeleteRecord = "/offLineBattle/deleteRecord";

    //==============================IP和SKI==============================

    public const string URIGetIpList = "/product/getIpList";

    /**
        * 获取热门Ip
        *
        * @return
        */
    public const string URIGetProductIpList = "/product/getProductIpList";

    // ==============================游戏视频关联相关[GET]==============================
    /// <summary>
    /// 获取当期id最新版本的资源包
    /// </summary>
    public const string URIGetSkuVersionList = "/SkuVersion/getSkuList";

    /// <summary>
    /// This path and the next two share the /hotRecord/ prefix and differ only in their last
    /// segment.
    /// </summary>
    public const string URIGetAlbumVideo = "/hotRecord/getHotRecordAlbumVideo";

    
    public const string URIGetHotRecordGame = "/hotRecord/getHotRecordGame";

    
    public const string URIGetHotRecordPlayVideo = "/hotRecord/getHotRecordPlayVideo";

    //微信支付接口
    public const string URIGetWechatPaymentOrde = "/pay/wechatPaymentOrder";
    //商城购买流程

    //创建订单
    public const string URIGetOrderId = "/store/createOrder";
    //检测支付状态
    public const string URICheckPayOrder = "/store/checkPayOrder";
    //添加收货地址
    public const string URIAddReceivingAddress = "/user/addReceivingAddress";
    //获取收获地址列表
    public const string URIGetAddressListByUserId = "/user/getAddressListByUserId";
    //修改收货地址
    public const string URIUpdateReceivingAddress = "/user/updateReceivingAddress";
    //拿最新的默认地址
    public const string URIGetUserDefaultAddress = "/user/getUserDefaultAress";

    //第四次ui变更 我的订单列表
    public const string URIGetMyOrder = "/store/getMyOrder";
    //取消订单
    public const string URICancleOrder = "/store/cancelOrder";
    //确认订单
    public const string URIConfirmOrderAddress = "/store/confirmOrderAddress";
    //登记订单地址列表确认页面
    public const string URIFillOrderAddressWarn = "/store/fillOrderAddressWarn";
    //订单详情
    public const string URIGetOrderDetail = "/store/getOrderDetail";
    //订单支付详情
    public const string URIGetPayOrderWarn = "/store/getPayOrderWarn";
    //待支付订单列表
    public const string URIGetPendingPayOrderList = "/store/getPendingPayOrderList";
    //商品详情页
    public const string URIGetToyDetail = "/store/getToyDetail";
    //加入购物车
    public const string URIAddToCart = "/Store/addToCart";
    //服务协议
    public const string URIGetServiceAgree = "/store/getServiceAgree";
    //下单页须知
    public const string URIGetSceneWarn = "/store/getSceneWarn";
}

/// <summary>
/// A plain field holder; every field starts as null, and nothing here checks which size variants
/// are filled in.
/// </summary>
public class PicsBean
{
    /// <summary>
    /// Five independent strings; setting one does not fill or derive any of the others.
    /// </summary>
    public string url, def, small, mid, large;
}
/// <summary>
/// ABVersionManager derives from this class; the constructor does nothing, so subclasses inherit no
/// state from it.
/// </summary>
public class BaseModel
{
    /// <summary>
    /// The declared order gives NoNetwork 0, Success 1 and Failure 2, so a field of this type that
    /// was never set reads as NoNetwork. The HTTP callbacks shown compare against
    /// SOLRIVANCommonHttp.ResultType rather than this enum.
    /// </summary>
    public enum ResultType
    {
        NoNetwork,
        //网络连接
        Success,
        //请求成功
        Failure,
        //发生错误
    }
    /// <summary>
    /// There are no fields to set up, so this constructor leaves the object exactly as the runtime
    /// created it.
    /// </summary>
    public BaseModel ()
	{
        
	}
}
namespace AssemblyCSharp
{
    //数据列表基类
    public class ListBean<T>:BaseBean
    {
        /// <summary>
        /// Set independently of list; nothing here keeps it equal to list.Count, so callers should
        /// not assume the two agree.
        /// </summary>
        public int count
        {
            get;
            set;
        }
        /// <summary>
        /// Null until assigned, so code iterating it has to handle a missing list.
        /// </summary>
        public List<T> list
        {
            get;
            set;
        }
    }
    /***
     * 错误返回处理
     * errorCode错误码
     * erroMsg错误信息
    */
    public class ErrorBean
    {	
		/// <summary>
		/// This is the only constructor, so every ErrorBean is built with an explicit code and
		/// message, such as the 500 that ABVersionManager uses for results other than Success or
		/// Failure.
		/// </summary>
		public ErrorBean (int code,string msg){
			errMsg = msg;
			errorCode = code;
		}
        /// <summary>
        /// Public setters let the code and message be changed after construction.
        /// </summary>
        public int errorCode
        {
            get;
            set;
        }
        public string errMsg
        {
            get;
            set;
        }
    }
}
