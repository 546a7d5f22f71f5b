/*
 * Lets code raise and hear named events without holding references to each other. All listeners of
 * one name are merged into one multicast delegate, kept in a shared static table. A broadcast
 * looks up that delegate and casts it to the callback shape it was asked for.
 */
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

/// <summary>
/// Global events by name. Listeners are kept per event name until removed or Cleanup; a broadcast
/// nobody listens to does nothing.
/// </summary>
public static class Messenger
{
    static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    static void Add(string eventType, Delegate handler)
    {
        Delegate d;
        eventTable.TryGetValue(eventType, out d);
        // Combine with no existing entry just gives handler. A handler added twice is called
        // twice. A handler whose delegate type differs from those already under the name makes
        // Combine throw.
        eventTable[eventType] = Delegate.Combine(d, handler);
    }

    static void Remove(string eventType, Delegate handler)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            d = Delegate.Remove(d, handler);
            // The key is dropped once its last handler goes, so the table never keeps names with
            // no listeners.
            if (d == null)
            {
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = d;
            }
        }
    }

    static T Get<T>(string eventType) where T : class
    {
        Delegate d;
        eventTable.TryGetValue(eventType, out d);
        // A listener list of another signature than the broadcast's casts to null, so that
        // broadcast quietly does nothing.
        return d as T;
    }

    public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
    public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
    public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }

    public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
    public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType)
    {
        var callback = Get<Callback>(eventType);
        if (callback != null) callback();
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        var callback = Get<Callback<T>>(eventType);
        if (callback != null) callback(arg1);
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        var callback = Get<Callback<T, U>>(eventType);
        if (callback != null) callback(arg1, arg2);
    }

    public static void Cleanup()
    {
        eventTable.Clear();
    }
}
