/*
 * 与游戏服务器的 socket 连接（ConfigData.serverIP:serverPort）。Send 在 Message 里登记会话和回调，
 * 由发送线程连接服务器并写出请求：每个包前是4字节（大端）长度。接收线程把每个回复交给 Message.Dispatch，
 * 之后由 GameManager.Update 分发给回调；连不上或断开时请求得不到回复，按 Message 的延迟和超时规则通知回调。
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

public class NetUtil
{
	/// <summary>
	/// Shared by Send callers and the send thread; every access holds its lock, and Pulse wakes the
	/// waiting thread.
	/// </summary>
	private static Queue<byte[]> sendQueue = new Queue<byte[]> ();
	private static Thread sendThread;
	private static NetworkStream stream;

	static public void Send (string proto, SpObject request, Message.PtAction callBack = null)
	{
		int session = Message.GetMaxSession (proto, request, callBack);
		if (callBack != null) {
			Message.AddProtocolCallback (proto, callBack);
		}
		Util.Log ("Send Request : " + proto + ", session : " + session);
		byte[] data = SpRpc.Request (proto, request, session);
		lock (sendQueue) {
			sendQueue.Enqueue (data);
			Monitor.Pulse (sendQueue);
			// Started lazily and only once, under the same lock, so two first calls cannot start
			// two threads.
			if (sendThread == null) {
				sendThread = new Thread (SendLoop);
				sendThread.IsBackground = true;
				sendThread.Start ();
			}
		}
	}

	static void SendLoop ()
	{
		while (true) {
			byte[] data;
			lock (sendQueue) {
				// The loop guards against waking while the queue is still empty.
				while (sendQueue.Count == 0) {
					Monitor.Wait (sendQueue);
				}
				data = sendQueue.Dequeue ();
			}
			try {
				if (stream == null) {
					// Connecting happens on the send thread, so a slow connection never blocks the
					// caller of Send.
					Connect ();
				}
				// The length is written big-endian: a 300-byte packet gives the bytes 0, 0, 1, 44.
				byte[] head = { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
				stream.Write (head, 0, 4);
				stream.Write (data, 0, data.Length);
			} catch (Exception e) {
				Util.Log ("Send failed : " + e.Message);
				// The failed packet is dropped; the next queued packet connects again.
				Close (stream);
			}
		}
	}

	static void Connect ()
	{
		TcpClient client = new TcpClient ();
		client.Connect (ConfigData.serverIP, ConfigData.serverPort);
		NetworkStream s = client.GetStream ();
		stream = s;
		// Each connection gets its own receive thread, bound to that stream rather than to the
		// shared field.
		Thread receive = new Thread (() => ReceiveLoop (s));
		receive.IsBackground = true;
		receive.Start ();
	}

	static void ReceiveLoop (NetworkStream s)
	{
		try {
			byte[] head = new byte[4];
			while (true) {
				Read (s, head);
				byte[] data = new byte[(head [0] << 24) | (head [1] << 16) | (head [2] << 8) | head [3]];
				Read (s, data);
				Message.Dispatch (SpRpc.Dispatch (data));
			}
		} catch (Exception e) {
			Util.Log ("Connection closed : " + e.Message);
		}
		Close (s);
	}

	static void Read (NetworkStream s, byte[] buffer)
	{
		int got = 0;
		while (got < buffer.Length) {
			// Read can return fewer bytes than asked for, so this loops until the buffer is full;
			// a result of 0 means the peer closed.
			int n = s.Read (buffer, got, buffer.Length - got);
			if (n <= 0) {
				throw new Exception ("disconnected");
			}
			got += n;
		}
	}

	//断开后下一次发送重新连接
	static void Close (NetworkStream s)
	{
		if (s != null) {
			// Clears the shared stream only if it still holds this one, so closing an old stream
			// leaves a newer connection in place.
			Interlocked.CompareExchange (ref stream, null, s);
			s.Close ();
		}
	}
}
