/*
 * Static helpers that check a string's characters, show an alert built from a Resources prefab,
 * split URL query parameters into a dictionary, and route back navigation by the current scene
 * data from SceneStateCtrl.
 */
using MisaFen;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class ToolsUtils
{
	public static bool checkString (string s)
	{
		// Needs at least one character, all of them ASCII letters, digits or !@#$%^&; an empty
		// string fails.
		string pattern = @"^[a-z0-9A-Z!@#$%^&]+$";
		Regex r = new Regex (pattern);
		return r.IsMatch (s);
	}

	public static void ShowHintMessage(string message) {
		DialogAlert.Show(Resources.Load("Prefabs/DialogAlert"), message);
	}

		//解析URL中的参数
		public static Dictionary<string, object> ParseUrl (string url)
		{
		
				if (String.IsNullOrEmpty (url)) {
						return null;
				}

				Dictionary<string, object> dic = new Dictionary<string, object> ();
		
				try {
				
						int queryStart = url.IndexOf ('?');
						// With no '?', queryStart is -1 and the whole string is parsed; a trailing '?'
						// returns null.
						if (queryStart == url.Length - 1) {
								return null;
						}
						string str = url.Substring (queryStart + 1);
		
						//匹配参数( 防止其他串串中包含?)
						Regex regex = new Regex ("(^|&)?(\\w+)=([^&]+)(&|$)?");
						MatchCollection mc = regex.Matches (str);
						foreach (Match ma in mc) {
								// Keys are lowercased, so "a=1&A=2" makes Add throw on the second
								// key; the catch returns {a: 1}.
								dic.Add (ma.Result ("$2").ToLower (), ma.Result ("$3"));
						}
				} catch {
				}
		
				return dic;
		}

	public static void ScanBackSenec (int data)
	{
		// Scene data that is not a string casts to null and falls to the else branch.
		string sceneFlag = SceneStateCtrl.instance.getCurrentSceneData () as string;
		if ("CompleteAccountInfo_QRScanScene".Equals(sceneFlag)
			|| "LoginOtherAccount_QRScanScene".Equals(sceneFlag)) {
			PlayerPrefs.SetInt("KeyScanSceneNeedReset", data);
			PlayerPrefs.Save();
			SceneStateCtrl.instance.ShowScanScene(null);
		} else {
			// Every other scene stores tab 5 and goes back.
			PlayerPrefs.SetInt("UserHomeTab", 5);
			PlayerPrefs.Save();
			SceneStateCtrl.instance.Back(null);
		}
	}
}
