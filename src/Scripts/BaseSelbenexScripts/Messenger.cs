/*
 * A static event bus that maps each string key to one multicast delegate holding all of that key's
 * listeners. Adding goes through OnListenerAdding, which creates the slot and checks the delegate
 * type. Removing goes through OnListenerRemoving, then OnListenerRemoved, which deletes the key
 * once nothing is left. Broadcasting fetches the delegate through GetListeners, which requires the
 * exact delegate type. Because matching is by exact type, Callback<int> and Callback<long> on the
 * same key conflict and throw.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 全局消息中心: 以字符串为键的事件总线.
/// 同一事件的所有监听者必须签名一致; 广播无人监听的事件不做任何事;
/// 最后一个监听者移除后, 该事件从eventTable中删除(调用方用eventTable.ContainsKey判断是否有人监听).
/// </summary>
public static class Messenger
{
    /// <summary>
    /// In the shown code a key holds null only for a moment inside AddListener, so a present key
    /// means at least one listener.
    /// </summary>
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    /// <summary>
    /// 常驻消息(切换场景时不清理)
    /// </summary>
    public static List<string> permanentMessages = new List<string>();

    #region AddListener
    public static void AddListener(string eventType, Callback handler)
    {
        OnListenerAdding(eventType, handler);
        // The slot was just set to null if it was new; casting null gives null, and null + handler
        // yields handler, so the first listener needs no special case. Adding the same handler
        // twice makes it run twice per broadcast.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    public static void AddListener<T>(string eventType, Callback<T> handler)
    {
        OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    public static void AddListener<T, U>(string eventType, Callback<T, U> handler)
    {
        OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }

    public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
    }
    #endregion

    #region RemoveListener
    public static void RemoveListener(string eventType, Callback handler)
    {
        // Delegate subtraction removes only the last matching occurrence. If the handler was never
        // added, the same delegate comes back and is stored again unchanged.
        if (OnListenerRemoving(eventType, handler))
            OnListenerRemoved(eventType, (Callback)eventTable[eventType] - handler);
    }

    public static void RemoveListener<T>(string eventType, Callback<T> handler)
    {
        if (OnListenerRemoving(eventType, handler))
            OnListenerRemoved(eventType, (Callback<T>)eventTable[eventType] - handler);
    }

    public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler)
    {
        if (OnListenerRemoving(eventType, handler))
            OnListenerRemoved(eventType, (Callback<T, U>)eventTable[eventType] - handler);
    }

    public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        if (OnListenerRemoving(eventType, handler))
            OnListenerRemoved(eventType, (Callback<T, U, V>)eventTable[eventType] - handler);
    }
    #endregion

    #region Broadcast
    public static void Broadcast(string eventType)
    {
        Delegate d = GetListeners(eventType, typeof(Callback));
        // Listeners run in the order they were added. If one throws, the later ones do not run.
        if (d != null) ((Callback)d)();
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        Delegate d = GetListeners(eventType, typeof(Callback<T>));
        if (d != null) ((Callback<T>)d)(arg1);
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        Delegate d = GetListeners(eventType, typeof(Callback<T, U>));
        if (d != null) ((Callback<T, U>)d)(arg1, arg2);
    }

    public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        Delegate d = GetListeners(eventType, typeof(Callback<T, U, V>));
        if (d != null) ((Callback<T, U, V>)d)(arg1, arg2, arg3);
    }
    #endregion

    private static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
    {
        // The empty slot must exist before AddListener reads eventTable[eventType] by index, or
        // that read would throw KeyNotFoundException.
        if (!eventTable.ContainsKey(eventType))
        {
            eventTable.Add(eventType, null);
        }
        Delegate d = eventTable[eventType];
        // The comparison is on exact runtime type, so listeners must match generic arguments
        // exactly, even when the types are assignable. If this throws, the existing listeners are
        // left untouched.
        if (d != null && d.GetType() != listenerBeingAdded.GetType())
        {
            throw new InvalidOperationException(string.Format(
                "Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}",
                eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
        }
    }

    /// <summary>
    /// 返回是否可以移除; 移除一个不存在的事件不做任何事
    /// </summary>
    private static bool OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
    {
        Delegate d;
        // Removing from a key that is absent or empty returns false without throwing, so
        // unbalanced RemoveListener calls are harmless.
        if (!eventTable.TryGetValue(eventType, out d) || d == null)
        {
            return false;
        }
        if (d.GetType() != listenerBeingRemoved.GetType())
        {
            throw new InvalidOperationException(string.Format(
                "Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}",
                eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
        }
        return true;
    }

    private static void OnListenerRemoved(string eventType, Delegate remaining)
    {
        // Subtracting the last handler yields null; deleting the key here keeps "key present"
        // equivalent to "has listeners".
        if (remaining == null)
        {
            eventTable.Remove(eventType);
        }
        else
        {
            eventTable[eventType] = remaining;
        }
    }

    private static Delegate GetListeners(string eventType, Type callbackType)
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d) || d == null)
        {
            return null;
        }
        // For example, Broadcast<int> on a key whose listeners are Callback<long> throws here
        // instead of silently skipping them.
        if (d.GetType() != callbackType)
        {
            throw new InvalidOperationException(string.Format(
                "Broadcasting message {0} but listeners have a different signature than the broadcaster ({1} vs {2})",
                eventType, d.GetType().Name, callbackType.Name));
        }
        return d;
    }
}
