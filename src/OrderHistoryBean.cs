/*
 * Serializable bean for one page of orders: the order list and a count.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class OrderHistoryBean : BaseBean
{
    public List<StoreOrderFormDto> list;
    public int count;
}
