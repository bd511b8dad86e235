/*
 * Binds this month's sign-in rewards to scroll items: each cell takes a day label and a background
 * type from its index and is created from the SignInItem prefab at a fixed size. The classes below
 * are the data shapes of the sign-in response; SignInModel and the adapter fill the client-side
 * fields.
 */
using UnityEngine;
using MisaFen.UI;
using System.Collections.Generic;
using DG.Tweening;
using Pathfinding.Serialization.JsonFx;

public class SignInAdapter : BaseScrollAdapter<SignReward> {

    #region implemented abstract members of BaseScrollAdapter

    public override void onBindItem(ScrollItem item, int index)
    {
        // Writes into the first reward item of the shared data list, so every entry needs at least
        // one item.
        SignReward rewards = _data[index];
        rewards.items[0].dayName = "第" + (index + 1) + "天";
        //奖励图片背景显示类型设置
        if(index % 6 == 5){
            rewards.items[0].signBgType = SignBgImageType.signBgImageLastType;
        }else if(index == 3 || index == 9 || index == 15 || index == 21 || index == 27){
            rewards.items[0].signBgType = SignBgImageType.signBgImageFourthType;
        } else if(index % 2 == 1){
            rewards.items[0].signBgType = SignBgImageType.signBgImageSecondType;
        }else{
            rewards.items[0].signBgType = SignBgImageType.signBgImageFirstType;
        }
        item.initData<SignReward>(rewards);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/SignInItem");
        return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        // Every cell uses the same size, whatever its index.
        return new Vector2(112f, 127f);
    }

    #endregion

}


/// <summary>
/// days is used as the number of signed entries at the start of rewardList.
/// </summary>
public class SignInBean : BaseBean{
	public bool isSigned{ get; set;}
    public bool succ{ get; set; }
    public int days { get; set;}
    public List<SignReward> rewardList { get; set; }
}

public class SignReward {
    public string pic { get; set; }
    public List<RewardItem> items { get; set; }
}
public class RewardItem {
	public string name { get; set; }
	public int amount { get; set; }
	public RewardType rewardType { get; set;}
    public string dayName { get; set; }
    public bool isSigned { get; set; }
	/// <summary>
	/// Set on the client, not by the response: isNextDay by SignInModel and SignInCtr, signBgType
	/// by the adapter.
	/// </summary>
	public bool isNextDay;
	public SignBgImageType signBgType;
}
