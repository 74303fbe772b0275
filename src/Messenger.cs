/*
 * Keeps one name-to-delegate table per signature. Messenger holds the parameterless table and the
 * shared Add, Remove and Listeners helpers, while each generic class keeps its own table and casts
 * the stored delegate to its callback type. Listeners are chained with Delegate.Combine, so a
 * broadcast runs them in subscription order. Removing the last one drops the name. A broadcast
 * never reaches listeners of another signature, and a missing listener is only logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's event bus: listeners register by event name and a broadcast calls each of them in the
/// order they were added. Each signature has its own table.
/// </summary>
public static class Messenger
{
	public const MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

	private static readonly Dictionary<string, Delegate> s_events = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback handler) { Add(s_events, eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler) { Remove(s_events, eventType, handler); }

	public static void Broadcast(string eventType, MessengerMode mode = DEFAULT_MODE)
	{
		Callback callback = Listeners(s_events, eventType, mode) as Callback;
		// The whole chain is invoked at once; if one listener throws, those after it do not run.
		if (callback != null) callback();
	}

	internal static void Add(Dictionary<string, Delegate> events, string eventType, Delegate handler)
	{
		Delegate current;
		events.TryGetValue(eventType, out current);
		// Combine with a null current yields the handler itself, so the first listener needs no
		// special case; adding the same handler twice makes it run twice per broadcast.
		events[eventType] = Delegate.Combine(current, handler);
	}

	internal static void Remove(Dictionary<string, Delegate> events, string eventType, Delegate handler)
	{
		Delegate current;
		if (!events.TryGetValue(eventType, out current)) return;
		// Delegate.Remove takes out only the last occurrence of the handler; a handler that was
		// never added leaves the chain unchanged.
		current = Delegate.Remove(current, handler);
		// Dropping the empty entry lets a later broadcast see no listener and report it under
		// REQUIRE_LISTENER.
		if (current == null) events.Remove(eventType);
		else events[eventType] = current;
	}

	/// <summary>
	/// The event's listeners, or null. With none and REQUIRE_LISTENER the broadcast is logged as an
	/// error and the broadcaster goes on.
	/// </summary>
	internal static Delegate Listeners(Dictionary<string, Delegate> events, string eventType, MessengerMode mode)
	{
		Delegate listeners;
		events.TryGetValue(eventType, out listeners);
		if (listeners == null && mode == MessengerMode.REQUIRE_LISTENER)
		{
			Debug.LogError("Messenger: \"" + eventType + "\" was broadcast with no listener.");
		}
		return listeners;
	}
}

/// <summary>
/// Each type argument closes to its own static table, so Messenger&lt;int&gt; and
/// Messenger&lt;bool&gt; keep the same event name apart.
/// </summary>
public static class Messenger<T>
{
	private static readonly Dictionary<string, Delegate> s_events = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback<T> handler) { Messenger.Add(s_events, eventType, handler); }

	public static void RemoveListener(string eventType, Callback<T> handler) { Messenger.Remove(s_events, eventType, handler); }

	public static void Broadcast(string eventType, T arg1, MessengerMode mode = Messenger.DEFAULT_MODE)
	{
		Callback<T> callback = Messenger.Listeners(s_events, eventType, mode) as Callback<T>;
		if (callback != null) callback(arg1);
	}
}

public static class Messenger<T, U>
{
	private static readonly Dictionary<string, Delegate> s_events = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback<T, U> handler) { Messenger.Add(s_events, eventType, handler); }

	public static void RemoveListener(string eventType, Callback<T, U> handler) { Messenger.Remove(s_events, eventType, handler); }

	/// <summary>
	/// Without the second argument its listeners get U's default (null for a string).
	/// </summary>
	public static void Broadcast(string eventType, T arg1, U arg2 = default(U), MessengerMode mode = Messenger.DEFAULT_MODE)
	{
		Callback<T, U> callback = Messenger.Listeners(s_events, eventType, mode) as Callback<T, U>;
		if (callback != null) callback(arg1, arg2);
	}
}

public static class Messenger<T, U, V>
{
	private static readonly Dictionary<string, Delegate> s_events = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback<T, U, V> handler) { Messenger.Add(s_events, eventType, handler); }

	public static void RemoveListener(string eventType, Callback<T, U, V> handler) { Messenger.Remove(s_events, eventType, handler); }

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode = Messenger.DEFAULT_MODE)
	{
		Callback<T, U, V> callback = Messenger.Listeners(s_events, eventType, mode) as Callback<T, U, V>;
		if (callback != null) callback(arg1, arg2, arg3);
	}
}
