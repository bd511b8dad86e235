/*
 * Order payment hint response wrapping a single order record.
 */
using System;
using LitJson;

[Serializable]
public class OrderPayHintBean : BaseBean
{
    public StoreOrderFormDto orderInfo;

}
