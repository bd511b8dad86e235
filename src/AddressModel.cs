/*
 * Wraps four receiving-address server calls (create, list by user, fetch the default, update) as
 * static methods. Each method packs its arguments into a name-to-value map, posts it to a
 * "/user/..." path through a new SOLRIVANCommonHttp, and reports the outcome to a callback
 * supplied by the caller. On Success the callback gets the parsed result with a null error. On
 * Failure it gets an ErrorBean built by SOLRIVANNetworkErrorManager, with null in place of the
 * result, or false for the update call. The class keeps no state, so calls can be made in any
 * order and their answers arrive asynchronously.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using AssemblyCSharp;


/// <summary>
/// address model.
/// </summary>
public class AddressModel : BaseModel {
    public AddressModel()
    {
    }
    /**
    *新建收货地址
    *
    *@param userId 用户id
    *@param isDefault 是否默认收货地址  1 是默认  2 设置成不是默认
    *@param city 城市
    *@param district 区县
    *@param province 省份
    *@param address 详细地址
    *@param phone 收件人手机
    *@param contact 收件人姓名
    *@param callBack
    */
    public static void addReceivingAddress(int userId, int isDefault, string city, string district, string province,
                                 string address, string phone, string contact, Action<AddReciveAddressBean, ErrorBean> callBack)
    {
        // The map keys are the request field names, so renaming one changes what the server
        // receives; isDefault is passed through unchecked, with 1 meaning default and 2 meaning
        // not default.
        Dictionary<string, object> paramMap = new Dictionary<string, object>();
        paramMap.Add("userId", userId);
        paramMap.Add("isDefault", isDefault);
        paramMap.Add("city", city);
        paramMap.Add("district", district);
        paramMap.Add("province", province);
        paramMap.Add("address", address);
        paramMap.Add("phone", phone);
        paramMap.Add("contact", contact);
        SOLRIVANCommonHttp myCommonHttp = new SOLRIVANCommonHttp();
        myCommonHttp.Post("/user/addReceivingAddress", paramMap, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) =>
        {
            // Only Success and Failure are handled; any other result type returns without calling
            // callBack at all.
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The whole success payload, not a sub-field of it, is mapped onto
                // AddReciveAddressBean.
                AddReciveAddressBean resultData = SOLRIVANJsonUtils.Deserialize<AddReciveAddressBean>(jsonData);
                callBack(resultData, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
        });
    }
    /**
	* 通过userId获取收货地址列表
	* @param userId
	* @return
	*/
    public static void getAddressListByUserId(int userId, Action<UserReceivingAddressDtoBean, ErrorBean> callBack)
    {
        Dictionary<string, object> paramMap = new Dictionary<string, object>();
        paramMap.Add("userId", userId);
        SOLRIVANCommonHttp myCommonHttp = new SOLRIVANCommonHttp();
        myCommonHttp.Post("/user/getAddressListByUserId", paramMap, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) =>
        {
            // Same Success/Failure split as the create call; the payload is deserialized as one
            // UserReceivingAddressDtoBean rather than as a bare list.
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                UserReceivingAddressDtoBean resultData = SOLRIVANJsonUtils.Deserialize<UserReceivingAddressDtoBean>(jsonData);
                callBack(resultData, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
        });
    }
    /**
    * 获取用户的默认收货地址
    *
    * @param userId 用户id
    * @return 用户好的收货地址 可能为空
    */
    public static void getUserDefaultAress(int userId, Action<UserReceivingAddressData, ErrorBean> callBack)
    {
        Dictionary<string, object> paramMap = new Dictionary<string, object>();
        paramMap.Add("userId", userId);
        SOLRIVANCommonHttp myCommonHttp = new SOLRIVANCommonHttp();
        myCommonHttp.Post("/user/getUserDefaultAress", paramMap, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // According to the method doc the user may have no default address, so resultData
                // can arrive empty even on Success and should be checked before its fields are
                // read.
                UserReceivingAddressData resultData = SOLRIVANJsonUtils.Deserialize<UserReceivingAddressData>(jsonData);
                callBack(resultData, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
        });
    }
    /**
	 * 修改收货地址
	 * 
	 * @param userId 用户id
	 * @param isDefault 是否默认收货地址  1 是默认  2 设置成不是默认
	 * @param city 城市
	 * @param district 区县
	 * @param province 省份
	 * @param address 详细地址
	 * @param phone 收件人手机
	 * @param contact 收件人姓名
	 */
    public static void updateReceivingAddress(int userId, int isDefault, string city, string district, string province,
                                    string address, string phone, string contact, Action<bool, ErrorBean> callBack)
    {
        // Sends the same eight fields under the same keys as addReceivingAddress; only the request
        // path differs.
        Dictionary<string, object> paramMap = new Dictionary<string, object>();
        paramMap.Add("userId", userId);
        paramMap.Add("isDefault", isDefault);
        paramMap.Add("city", city);
        paramMap.Add("district", district);
        paramMap.Add("province", province);
        paramMap.Add("address", address);
        paramMap.Add("phone", phone);
        paramMap.Add("contact", contact);
        SOLRIVANCommonHttp myCommonHttp = new SOLRIVANCommonHttp();
        myCommonHttp.Post("/user/updateReceivingAddress", paramMap, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The success flag is read from the "flat" key with a direct cast, so a value
                // there that is not a JSON boolean throws here and callBack is not reached.
                bool updated = (bool)jsonData["flat"];
                callBack(updated, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                // Failure passes false together with the error, so a caller can branch on the bool
                // but has to read the ErrorBean for the reason.
                callBack(false, error);
            }
        });
    }
}
