/*
 * Forwards begin-drag and end-drag events on its object to optional delegates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MisaFen.UI;
using DG.Tweening;
using System;

public class SkuActionCtrl : MonoBehaviour,IDragHandler,IEndDragHandler,IBeginDragHandler{
    public Action<PointerEventData> OnDragStart;
    public Action<PointerEventData> OnDragEnd;    

    void Start () {
		
	}
	
    void Update () {
		
	}

    #region 拖动SKU列表

    /// <summary>
    /// Left empty but needed: the event system delivers begin and end drag only to objects that
    /// handle drag.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
      
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (OnDragStart != null)
        {
            OnDragStart(eventData);
        }

            
        
    }
    public void OnEndDrag(PointerEventData eventdata)
    {
        if (OnDragEnd != null)
        {
            OnDragEnd(eventdata);
        }

    }
    #endregion
}
