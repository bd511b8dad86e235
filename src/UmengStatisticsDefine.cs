/*
 * Holds the event identifiers passed as eventName to the tracking calls. Each value is identical
 * to its constant's name, so the reported string always matches the identifier used in code. Being
 * const, the values are compiled into every call site, and any caller using a different value must
 * be rebuilt.
 */
using UnityEngine;

/// <summary>
/// Contains only string constants and keeps no state.
/// </summary>
public class UmengStatisticsDefine  {

    /// <summary>
    /// Like every entry here, the value equals the name; editing it renames the event the native
    /// side receives.
    /// </summary>
    public const string Dplus_ToyRelatedId = "Dplus_ToyRelatedId";
    /// <summary>
    /// Event names are sent as plain strings with no validation or lookup, so any spelling change
    /// creates a new event.
    /// </summary>
    public const string Dplus_BattleId = "Dplus_BattleId";
    /// <summary>
    /// Kept distinct from Dplus_BattleId, so the two are counted as separate events.
    /// </summary>
    public const string Dplus_StartBattleId = "Dplus_StartBattleId";
    /// <summary>
    /// Has no description; its meaning rests on the name alone.
    /// </summary>
    public const string Dplus_GetBPId = "Dplus_GetBPId";
    /// <summary>
    /// 更多
    /// </summary>
    public const string Dplus_OtherContentId = "Dplus_OtherContentId";
    /// <summary>
    /// 玩视频
    /// </summary>
    public const string Dplus_EnterVideoColumnId = "Dplus_EnterVideoColumnId";
    /// <summary>
    /// 玩游戏
    /// </summary>
    public const string Dplus_EnterGameColumnId = "Dplus_EnterGameColumnId";
    /// <summary>
    /// 玩视频
    /// </summary>
    public const string Dplus_EnterPlayVideoColumnId = "Dplus_EnterPlayVideoColumnId";
    /// <summary>
    ///  视频、游戏视频专辑、
    /// </summary>
    public const string Dplus_ClickVideoAlbumId = "Dplus_ClickVideoAlbumId";
    /// <summary>
    ///  游戏
    /// </summary>
    public const string Dplus_ClickGameId = "Dplus_ClickGameId";
    /// <summary>
    /// 视频播放
    /// </summary>
    public const string Dplus_ClickToyplayVideoId = "Dplus_ClickToyplayVideoId";
    /// <summary>
    /// 扫一扫（入口）
    /// </summary>
    public const string Dplus_ClickSweepId = "Dplus_ClickSweepId";
    /// <summary>
    /// 二维码
    /// </summary>
    public const string Dplus_SweepCodeId = "Dplus_SweepCodeId";
    /// <summary>
    /// AR扫描
    /// </summary>
    public const string Dplus_ARScanId = "Dplus_ARScanId";
    /// <summary>
    /// 玩具相关（AR识别）
    /// </summary>
    public const string Dplus_ARToyRelatedId = "Dplus_ARToyRelatedId";
    /// <summary>
    /// 去验证（点击验证玩具）
    /// </summary>
    public const string Dplus_ToCheckId = "Dplus_ToCheckId";
    /// <summary>
    ///  验证（玩具验证成功）
    /// </summary>
    public const string Dplus_CheckedId = "Dplus_CheckedId";
    /// <summary>
    /// 点击玩具详情
    /// </summary>
    public const string Dplus_ClickToyDetailsId = "Dplus_ClickToyDetailsId";
    /// <summary>
    /// 购买玩具
    /// </summary>
    public const string Dplus_BuyToyId = "Dplus_BuyToyId";
    /// <summary>
    /// 点击支付按钮
    /// </summary>
    public const string Dplus_ClickPayId = "Dplus_ClickPayId";

    /// <summary>
    /// 支付成功
    /// </summary>
    public const string Dplus_PaymentCompletedId = "Dplus_PaymentCompletedId";
    /// <summary>
    /// A separate string from Dplus_PaymentCompletedId, so the two are counted apart.
    /// </summary>
    public const string Dplus_PaymentReminderId = "Dplus_PaymentReminderId";
    /// <summary>
    /// 提交收货地址
    /// </summary>
    public const string Dplus_AddressSubmitedId = "Dplus_AddressSubmitedId";
    /// <summary>
    /// 填写收货地址（保存订单中）
    /// </summary>
    public const string Dplus_AddressReminderId = "Dplus_AddressReminderId";


    /// <summary>
    /// 查看订单
    /// </summary>
    public const string Dplus_ClickOrderId = "Dplus_ClickOrderId";

    /// <summary>
    /// 领取BP奖励
    /// </summary>
    public const string Dplus_ShareReminderId = "Dplus_ShareReminderId";
    /// <summary>
    /// 点击分享玩具
    /// </summary>
    public const string Dplus_ClickShareId = "Dplus_ClickShareId";
/// <summary>
/// 商城
/// </summary>
    public const string Dplus_EnterMallColumnId = "Dplus_EnterMallColumnId";
}
