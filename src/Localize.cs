/*
 * Fills an NGUI label with _OTManager.GetOT(key) and applies per-language position, scale, width
 * cap and alignment. Init must set the static _OTManager before labels are enabled, or they get no
 * text. Each OnEnable clears the label in play mode and then fetches again. Layout comes from the
 * special entry for ConfigData.LANGUAGE, otherwise from normal.
 */
using UnityEngine;
using System;


public class MultiLocalize : MonoBehaviour
{
		public string key;
		public LocalizeData normal;
		public LocalizeData[] special;
		private UILabel _lbl;
		public int maxWidth = 1000;
		public MultiAlignment alignment = MultiAlignment.center;
		private UIInput _input;

		private bool _isInited = false;
		private static IOTManager _OTManager;

		public static void Init (IOTManager manager)
		{
				_OTManager = manager;
		}

		void OnEnable ()
		{
				_lbl = GetComponent<UILabel> ();
				if (Application.isPlaying && _lbl != null) {
						_lbl.text = string.Empty;
				}
				_OnLocalize ();
		}

		private void _OnLocalize ()
		{
				if (_OTManager != null && !string.IsNullOrEmpty (key)) {
						_UpdateContent (_OTManager.GetOT (key));
				}
		}

		/// <summary>
		/// Passes null, so the text is set to null while the layout is applied again.
		/// </summary>
		public void UpdateContent ()
		{
				_UpdateContent (null);
		}

		private void _UpdateContent (string value)
		{
				_InitComponents ();
				if (_lbl != null) {
						// When the label belongs to a parent UIInput, the value becomes that
						// input's default text instead.
						if (_input != null && _input.label == _lbl) {
								_input.defaultText = value;
						} else {
								_lbl.text = value;
						}
						// A label wider than the language's cap is clamped and shrinks its
						// content; for example, width 1200 with maxWidth 1000 becomes 1000 with
						// ShrinkContent.
						if (_lbl.width > maxWidth) {
								_lbl.overflowMethod = UILabel.Overflow.ShrinkContent;
								_lbl.width = maxWidth;
						}
				}
				_AlignmentFont ();
		}

		private void _InitComponents ()
		{
				// Components are looked up once, but the layout data is read again on every call.
				if (!_isInited) {
						_lbl = GetComponent<UILabel> ();
						_input = NGUITools.FindInParents<UIInput> (gameObject);
						_isInited = true;
				}
				_InitLocalizeData ();
		}

		private void _AlignmentFont ()
		{
				switch (alignment) {
				case MultiAlignment.Left:
						if (_lbl != null) {
								_lbl.alignment = NGUIText.Alignment.Left;
						}
						break;
				case MultiAlignment.center:
						if (_lbl != null) {
								_lbl.alignment = NGUIText.Alignment.Center;
						}
						break;
				case MultiAlignment.right:
						if (_lbl != null) {
								_lbl.alignment = NGUIText.Alignment.Right;
						}
						break;		
				}
		}

		private void _InitLocalizeData ()
		{
				LocalizeData data = null;
				if (special != null) {
						// Uses the first special entry whose language matches, and falls back to
						// normal when special is null or has no match.
						data = Array.Find (special, (it) => it.language == ConfigData.LANGUAGE);
				}
				if (data == null) {
						data = normal;
				}
				alignment = data.alignment;
				maxWidth = data.maxWidth;
				if (_lbl != null) {
						_lbl.transform.localPosition = data.localPosition;
						_lbl.transform.localScale = data.localScale;
				}
		}
}

[Serializable]
public class LocalizeData
{
		public Vector3 localPosition;
		public Language language = Language.ZH_CN;
		public int maxWidth = 1000;
		public MultiAlignment alignment = MultiAlignment.center;
		public Vector3 localScale = Vector3.one;
}
