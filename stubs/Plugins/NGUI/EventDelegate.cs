// Stand-in for NGUI's EventDelegate: a method without parameters, named on a script, that a widget calls.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public EventDelegate(Callback callback) : this(callback.Target as MonoBehaviour, callback.Method.Name) { }

	public void Execute()
	{
		target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null)
			.Invoke(target, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToArray())
		{
			if (del.target) del.Execute();
		}
	}

	/// <summary>Makes the callback the list's only delegate.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Adds the callback unless the list already calls it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		EventDelegate found = list.Find(d => d.Calls(del));
		if (found != null) return found;
		list.Add(del);
		return del;
	}

	/// <summary>True when the list called the callback.</summary>
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		return list.RemoveAll(d => d.Calls(del)) > 0;
	}

	private bool Calls(EventDelegate other) { return ReferenceEquals(target, other.target) && methodName == other.methodName; }
}
