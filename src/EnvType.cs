/// <summary>
/// Shared enums and an interface: server environments, album, sign background, reward and movie
/// source kinds, web view edges and orientation, touch phases, and hook kinds.
/// </summary>
public enum EnvType
{
		/// <summary>
		/// TestEnv is 0 and so is the default value.
		/// </summary>
		TestEnv,
		DevelopEnv,
		ProductionEnv,
		TemProductionEnv
}

public enum PlayMovieAlbumType
{
    PlayMovieAlbumMovieType = 0,//动画
    PlayMovieAlbumPlayMovieType = 1,//玩法
}

public enum SignBgImageType
{
    signBgImageFirstType = 0,//蓝色
    signBgImageSecondType = 1,//绿色
    signBgImageFourthType = 2,//红色
    signBgImageLastType = 3,//紫色
}

public enum RewardType
{
    /// <summary>
    /// Zero, so a default RewardType means no reward.
    /// </summary>
    rewardNothingType = 0,//没有
    rewardCommodityType = 1,//物品
    rewardIngotType = 2,//元宝
    rewardColorStoneType = 3,//供养
    rewardFireType = 4,//功能值
    rewardStampType = 5,//集章
}

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}

public enum UniWebViewOrientation
{
    Portrait,
    LandScape
}

public enum TouchType
{
	OnDown,
	OnMove,
	OnUp
}


public enum movieFromType
{
	movieFromAnimationType = 0,//来源动画
	movieFromToyMovieType = 1,//来源玩具视频
}

public enum hookType
{
	/// <summary>
	/// Values start at 1, so default(hookType) matches no member.
	/// </summary>
	hooksMovieType = 1,//钩子视频
	hooksGameType = 2,//钩子游戏
}

//订单页面板
public enum OrderType
{
	BuyPay = 0,
	AddressPanel = 1,
	BuySuccess = 2,
	MyOrder = 3,
	CancleOrder = 4,
}

//订单状态
public enum C_OrderStatus
{
	STATUS_0, STATUS_1, STATUS_2, STATUS_3, STATUS_4, STATUS_5,
	STATUS_6, STATUS_7, STATUS_8, STATUS_9, STATUS_10, STATUS_11,
}

//娱乐区页签
public enum ENTZoneIndexType
{
	MTMyOrder = 3,//玩具商城
}

//场景数据的type
public enum SceneState
{
	BuyToy = 3,
}
