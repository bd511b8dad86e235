/*
 * A process-wide notification hub: observers register a component under a notification name, and
 * PostNotification calls the observer's method of that name (public or private) with a Notification,
 * as SendMessage does. Observers that were destroyed are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class Notification
{
	public Component sender;
	public string name;

	public Notification (Component sender, string name)
	{
		this.sender = sender;
		this.name = name;
	}
}

public class NotificationCenter
{
	static NotificationCenter defaultCenter;
	Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>> ();

	public static NotificationCenter DefaultCenter ()
	{
		if (defaultCenter == null) {
			defaultCenter = new NotificationCenter ();
		}
		return defaultCenter;
	}

	public void AddObserver (Component observer, string name)
	{
		if (!observers.ContainsKey (name)) {
			observers [name] = new List<Component> ();
		}
		if (!observers [name].Contains (observer)) {
			observers [name].Add (observer);
		}
	}

	public void RemoveObserver (Component observer, string name)
	{
		if (observers.ContainsKey (name)) {
			observers [name].Remove (observer);
		}
	}

	public void PostNotification (Component sender, string name)
	{
		if (!observers.ContainsKey (name)) {
			return;
		}
		observers [name].RemoveAll (o => o == null);
		Notification notification = new Notification (sender, name);
		foreach (Component observer in observers [name].ToArray ()) {
			MethodInfo method = observer.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke (observer, method.GetParameters ().Length == 1 ? new object[] { notification } : null);
			}
		}
	}
}
