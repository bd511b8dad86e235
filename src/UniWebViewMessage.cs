/*
 * Parses a URL-style string from a web page into scheme, path and decoded query arguments, all
 * inside the constructor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public struct UniWebViewMessage {
    public string rawMessage { get; private set; }
    public string scheme { get; private set; }
    public string path { get; private set; }
    public Dictionary<string, string> args { get; private set; }

	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		string[] splitInit = rawMessage.Split(new string[] { "://" },StringSplitOptions.None);
		if (splitInit.Length >= 2) {
			scheme = splitInit[0];
			
			// Whole split is just for unity. Unity will break if you have more than one "://" so we put it back together here.
			string tempString = string.Empty;
			for (int i=1; i<splitInit.Length; i++) {
				tempString += (i > 1 ? "://" : "") + splitInit[i];
			}
			
			// extract path and arguments, if any, from string
			string[] split = tempString.Split('?');
			path = split[0].TrimEnd('/');

			args = new Dictionary<string, string>();
			if (split.Length > 1) {
				string[] parameters = split[1].Split('&');
				foreach(string parameter in parameters) {
					string[] parts = parameter.Split('=');
					// Pairs without '=' are skipped, text after a second '=' is dropped, and a
					// repeated key keeps its last value.
					if (parts.Length > 1) {
						args[parts[0]] = WWW.UnEscapeURL(parts[1]);
					}
				}
			}
			
		} else {
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
}
