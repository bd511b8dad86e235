/*
 * Turns a set of UI items around a circle as the mouse is dragged horizontally. Whenever an item
 * crosses from one side of x = 0 to the other, it reorders their siblings, so draw order follows
 * depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BRotatingMenu : MonoBehaviour {

    public RectTransform[] menus;
    public float radius = 500;
    public float speed = 0.5f;

    bool[] isLefts;
    int menuCount;
    float currRadian;
    float previousPosX;
    float radianSpace;
    void Start()
    {
        menuCount = menus.Length;
        isLefts = new bool[menuCount];
        for(int i = 0;i < menuCount;i++)
        {
            isLefts[i] = menus[i].anchoredPosition3D.x < 0;
        }

        if(menuCount > 0)
        {
            // Spacing between neighbouring items; it stays zero when there are no items, and then
            // the loops below do nothing.
            radianSpace = 0.9424779f / menuCount;
        }
    }
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // Resetting the reference on press keeps the first drag frame's delta from including
            // movement made while the button was up.
            previousPosX = Input.mousePosition.x;
        }
        if (Input.GetMouseButton(0))
        {
            currRadian += MouseDeltaX() * speed * Time.deltaTime;
        }
        RefreshPoses();
    }
    void RefreshPoses()
    {
        for(int i = 0;i < menuCount;i++)
        {
            Vector3 anchoredPos = menus[i].anchoredPosition3D;
            // Item i sits at angle currRadian + (i+1)·radianSpace; with radius 500 and angle 0 it
            // lands at x 500, z 0, and its y is kept.
            float radian = currRadian + (i + 1) * radianSpace;
            anchoredPos.x = Mathf.Cos(radian) * radius;
            anchoredPos.z = Mathf.Sin(radian) * radius;
            menus[i].anchoredPosition3D = anchoredPos;
            if (isLefts[i])
            {
                if(anchoredPos.x > 0)
                {
                    Sort();
                    isLefts[i] = false;
                }
            }
            else
            {
                if (anchoredPos.x < 0)
                {
                    Sort();
                    isLefts[i] = true;
                }
            }
        }
    }
    float MouseDeltaX()
    {
        float delta = Input.mousePosition.x - previousPosX;
        previousPosX = Input.mousePosition.x;
        return delta;
    }
    class Comparer : IComparer<RectTransform>
    {
        public int Compare(RectTransform a, RectTransform b)
        {
            // Sorts by z, largest first, so the item with the smallest z gets the last sibling
            // index and is drawn on top; the int cast makes gaps under 1 compare as equal.
            return (int)(b.anchoredPosition3D.z - a.anchoredPosition3D.z);
        }      
    }
    //执行一次排序
    void Sort()
    {
        List<RectTransform> list = new List<RectTransform>(menus);
        list.Sort(new Comparer());
        for (int i = 0;i < menuCount; i++)
        {
            list[i].SetSiblingIndex(i);
        }
    }
}
