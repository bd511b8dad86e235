/*
 * Order detail response: the order, whether logistics exist, and the logistics trace list.
 */
using System;
using System.Collections.Generic;
using LitJson;

[Serializable]
public class GetOrderDetailBean : BaseBean
{
    public StoreOrderFormDto orderInfo;
    public bool hasLogistics;
    public List<LogisticsTraceDto> logistics;
}
