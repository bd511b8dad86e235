/*
 * Tracks request sessions in static state and routes responses, delays and timeouts to
 * per-protocol listeners. GetMaxSession numbers a request and, if a callback is given, stores it
 * as pending in sendList. Dispatch moves a matching response into receiveQueue under locks.
 * ProcessTimeDelayOrOut warns listeners once about sessions older than 1 s, and after 3 s reports
 * a timeout and drops the session. ProcessReceive delivers at most one queued response per call.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Message
{
	/// <summary>
	/// Delay and timeout notifications pass only the code, so response and request arrive as null.
	/// </summary>
	public delegate void PtAction (TimeCode timeCode, SpObject response=null, SpObject request=null);

	public class Session
	{
		public int sessionId;
		public string proto;
		public bool isTimeDelay;
		public DateTime SendTime;
		public SpObject request;
		public SpObject response;
	}

	private static Dictionary<string,List<PtAction>> protoCallbacks = new Dictionary<string,List<PtAction>> ();

	private static List<Session> sendList = new List<Session> ();
	private static Queue<Session> receiveQueue = new Queue<Session> ();

	private static float timeOut = 3f;
	private static float timeDelay = 1f;

	/// <summary>
	/// Shared by all protocols; the first id returned is 1.
	/// </summary>
	private static int _MaxSession = 0;

	static public int GetMaxSession (string proto,SpObject request,PtAction callBack = null)
	{
		_MaxSession++;
		// Without a callback the id is still consumed, but nothing is tracked, so no response,
		// delay or timeout for it ever reaches listeners.
		if (callBack != null) {
			lock (sendList) {
				Session sp = new Session ();
				sp.sessionId = _MaxSession;
				sp.proto = proto;
				sp.isTimeDelay = false;
				sp.SendTime = DateTime.Now;
				sp.request = request;
				sp.response = null;
				sendList.Add (sp);
			}
		}
		return _MaxSession;
	}

	static public void Send (string proto,SpObject request,PtAction callBack = null)
	{
		NetUtil.Send (proto,request,callBack);
	}

	static public void Dispatch (SpRpcResult result)
	{
		switch (result.Op) {
		case SpRpcOp.Request:
			Util.Log ("Recv Request : " + result.Protocol.Name + ", session : " + result.Session);
			if (result.Arg != null) {
				Util.DumpObject (result.Arg);
			}
			break;
		case SpRpcOp.Response:
			Util.Log ("Recv Response : " + result.Protocol.Name + ", session : " + result.Session);
			Session session = null;
			lock (sendList) {
				// Scans the whole list, so if ids repeat the last match wins.
				for (int i =0; i<sendList.Count; i++) {
					if (sendList [i].sessionId == result.Session) {
						session = sendList [i];
					}
				}
			}
			// Responses with no pending session, such as ones arriving after a timeout removed it,
			// are only logged.
			if (session != null) {
				session.response = result.Arg;
				lock (receiveQueue) {
					receiveQueue.Enqueue (session);
				}
				lock (sendList) {
					sendList.Remove (session);
				}
			}

			if (result.Arg != null) {
				Util.DumpObject (result.Arg);
			}
			break;
		}
	}

	static public void AddProtocolCallback (string proto,PtAction callback)
	{
		if (!protoCallbacks.ContainsKey (proto)) {
			protoCallbacks [proto] = new List<PtAction> ();
		}
		// A delegate is registered at most once per protocol.
		if (!protoCallbacks [proto].Contains (callback)) {
			protoCallbacks [proto].Add (callback);
		}
	}

	static public void RemoveProtocolCallback (string proto,PtAction callback)
	{
		List<PtAction> list;
		if (protoCallbacks.TryGetValue (proto,out list)) {
			if (list.Contains (callback)) {
				list.Remove (callback);
			}
			// Removes the empty list so the ContainsKey checks skip this protocol.
			if (protoCallbacks [proto].Count == 0) {
				protoCallbacks.Remove (proto);
			}
		}
	}

	static public void ProcessTimeDelayOrOut ()
	{
		lock (sendList) {
			// Walks backward so RemoveAt doesn't shift entries not yet visited. A session sent 3.5
			// s ago and not yet flagged gets TimeDelay and then TimeOut in the same pass.
			for (int i=sendList.Count-1; i>=0; i--) {
				if (DateTime.Now.Subtract (sendList [i].SendTime).TotalSeconds > timeDelay && !sendList [i].isTimeDelay) {
					sendList [i].isTimeDelay = true;
					if (protoCallbacks.ContainsKey (sendList [i].proto)) {
						for (int j =0; j<protoCallbacks[sendList[i].proto].Count; j++) {
							protoCallbacks [sendList [i].proto] [j] (TimeCode.TimeDelay);
						}
					}
				}
				if (DateTime.Now.Subtract (sendList [i].SendTime).TotalSeconds > timeOut) {
					if (protoCallbacks.ContainsKey (sendList [i].proto)) {
						for (int j =0; j<protoCallbacks[sendList[i].proto].Count; j++) {
							protoCallbacks [sendList [i].proto] [j] (TimeCode.TimeOut);
						}
					}
					sendList.RemoveAt (i);
				}
			}
		}
	}

	static public void ProcessReceive ()
	{
		Session session = null;
		lock (receiveQueue) {
			if (receiveQueue.Count > 0) {
				session = receiveQueue.Dequeue ();
			}
		}
		if (session != null) {
			// A response whose protocol has no listeners is dequeued and discarded.
			if (protoCallbacks.ContainsKey (session.proto)) {
				for (int i =0; i<protoCallbacks[session.proto].Count; i++) {
					protoCallbacks [session.proto] [i] (TimeCode.Success, session.response, session.request);
				}
			}
		}
	}
}
