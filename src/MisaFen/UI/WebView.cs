/*
 * Builds a UniWebView with the given insets, no toolbar, a white background and a spinner while
 * pages load, and returns it for the caller to load and show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MisaFen.UI {
    public class WebView {

        public delegate void Delegate();

        /// <summary>
        /// An instance field that InitWebView does not use.
        /// </summary>
        public Delegate LoadComplete;

        /// <summary>
        /// 初始化并返回WebView组件
        /// </summary>
        /// <returns></returns>
        public static UniWebView InitWebView(int top, int left, int bottom , int right) {
            // Reuses an existing object named "WebView", but each call adds another UniWebView
            // component to it.
            GameObject obj = GameObject.Find("WebView");
            if (obj == null)
            {
                obj = new GameObject("WebView");
            }
            UniWebView uniWebView = obj.AddComponent<UniWebView>();

            uniWebView.insets = new UniWebViewEdgeInsets(top, left, bottom, right); //124px， 按照系统分辨率比例换算成点
            uniWebView.toolBarShow = false;
            Color color = new Color(1, 1, 1, 1);
            uniWebView.SetBackgroundColor(color);
            uniWebView.SetSpinnerLabelText("正在加载中...");
            uniWebView.SetShowSpinnerWhenLoading(true);
            return uniWebView;
        }
    }
}
