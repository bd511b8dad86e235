/*
 * A global, static event hub: callers register listeners under an event name, either parameterless
 * or taking an object array, and SendEvent invokes every listener stored under that name. The two
 * listener kinds live in separate dictionaries that share one set of names, so one name can hold
 * both kinds. The state is process-wide and persists until listeners are removed or cleared.
 */
using UnityEngine;
using System.Collections.Generic;


public class EventManager
{
	//----------Internal Use-----------------------
	private static Dictionary<string, List<Delegate0>> eventBuffer0 = new Dictionary<string, List<Delegate0>>();
	private static Dictionary<string, List<Delegate1>> eventBuffer1 = new Dictionary<string, List<Delegate1>>();

	#region registration
	public static void AddEventListener(string eventName, Delegate0 callback)
	{
		if (!eventBuffer0.ContainsKey(eventName))
			eventBuffer0.Add(eventName, new List<Delegate0>());

		List<Delegate0> cbList = eventBuffer0[eventName];
		// Contains uses delegate equality, so registering the same method on the same target twice
		// leaves a single entry.
		if (!cbList.Contains(callback))
			cbList.Add(callback);
	}

	public static void AddEventListener(string eventName, Delegate1 callback)
	{
		if (!eventBuffer1.ContainsKey(eventName))
			eventBuffer1.Add(eventName, new List<Delegate1>());

		List<Delegate1> cbList = eventBuffer1[eventName];
		if (!cbList.Contains(callback))
			cbList.Add(callback);
	}

	public static void RemoveEventListener(string eventName, Delegate0 callback)
	{
		if (eventBuffer0.ContainsKey(eventName))
		{
			List<Delegate0> cbList = eventBuffer0[eventName];
			if (cbList.Contains(callback))
				cbList.Remove(callback);
		}
	}


	public static void RemoveEventListener(string eventName, Delegate1 callback)
	{
		if (eventBuffer1.ContainsKey(eventName))
		{
			List<Delegate1> cbList = eventBuffer1[eventName];
			if (cbList.Contains(callback))
				cbList.Remove(callback);
		}
	}

	/// <summary>
	/// Drops both kinds of listener for the name; a name that was never registered is ignored.
	/// </summary>
	public static void ClearEventListener(string eventName)
	{
		if (eventBuffer0.ContainsKey(eventName))
			eventBuffer0.Remove(eventName);
		if (eventBuffer1.ContainsKey(eventName))
			eventBuffer1.Remove(eventName);
	}

	public static void ClearAllEventListener()
	{
		eventBuffer0.Clear();
		eventBuffer1.Clear();
	}
	#endregion

	#region dispatcher
	public static void SendEvent(string eventName, params object[] args)
	{
		// Parameterless listeners run first, then the array listeners, each list in registration
		// order; a name with no listeners does nothing.
		if (eventBuffer0.ContainsKey(eventName))
		{
			List<Delegate0> cbList = eventBuffer0[eventName];
			for (int i = 0; i < cbList.Count; i++)
				cbList[i]();
		}

		if (eventBuffer1.ContainsKey(eventName))
		{
			List<Delegate1> cbList = eventBuffer1[eventName];
			for (int i = 0; i < cbList.Count; i++)
				cbList[i](args);
		}
	}
	#endregion
}
