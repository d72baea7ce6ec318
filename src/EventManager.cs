using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件管理
/// </summary>
public class EventManager
{
	/// <summary>
	/// One multicast delegate per event code. Every handler under a code must share one delegate
	/// type, so Action and Action&lt;int&gt; cannot be mixed under the same code.
	/// </summary>
	private Dictionary<string, System.Delegate> eventDict = new Dictionary<string, System.Delegate> ();

	#region Public properties
	/// <summary>
	///  事件字典
	/// </summary>
	public Dictionary<string, System.Delegate> EventDict {
		// Returns the live dictionary, so callers can change entries without going through the
		// type checks below.
		get{ return eventDict; }
		private set{ }
	}
	#endregion

	#region Public methods
	/// <summary>
	/// 是否存在事件.
	/// </summary>
	/// <returns><c>true</c>, if contains event was ised, <c>false</c> otherwise.</returns>
	/// <param name="eventCode">Event code.</param>
	public bool IsContainsEvent (string eventCode)
	{
		// Still true after every handler has been removed, because removal leaves a null entry
		// under the key.
		return eventDict.ContainsKey (eventCode);
	}

	/// <summary>
	/// 清空事件
	/// </summary>
	public void Clear ()
	{
		// Drops every handler for every code.
		eventDict.Clear ();
	}
	#endregion

	#region Private methods
	/// <summary>
	/// 检查是否存在，若不存在添加事件的key 并 检查类型是否统一
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	private void CheckAnd_AddNewListener (string eventCode, System.Delegate listener)
	{
		// 检查是否存在，若不存在添加
		if (!eventDict.ContainsKey (eventCode)) {
			// A null placeholder lets the first listener of any type be combined by the + in the
			// caller.
			eventDict.Add (eventCode, null);
		}
		// 检查类型是否统一
		System.Delegate d = eventDict [eventCode];
		// Rejects a listener whose signature differs from the stored ones, e.g. Action<int> after
		// Action<string>.
		if (d != null && d.GetType () != listener.GetType ()) {
			throw new Exception (string.Format (
                "trying to add incorrect eventCode Is {0}  need Listener eventCode Is {1} , given listener eventCode Is {2}.", 
				eventCode, 
				d.GetType (), 
				listener.GetType ()));
		}
	}

	/// <summary>
	/// Checks the is remove listener.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	private bool CheckIsCanRemoveListener (string eventCode, System.Delegate listener)
	{
		bool retBool = false;

		// 检查是否存在，若不存在添加
		if (!eventDict.ContainsKey (eventCode)) {
			// Unknown code: there is nothing to remove, and no exception is thrown.
			retBool = false;
		} else {
			retBool = true;
			// 检查类型是否统一
			System.Delegate d = eventDict [eventCode];
			// A null entry, left when all handlers are gone, passes this check, so a listener of
			// any type may follow.
			if (d != null && d.GetType () != listener.GetType ()) {
				throw new Exception (String.Format (
                    "trying to remove incorrect eventCode Is {0}  need Listener eventCode Is {1} , given listener eventCode Is {2}.", 
					eventCode, 
					d.GetType (), 
					listener.GetType ()));
			}
		}	

		return retBool;
	}



	/// <summary>
	/// 添加事件监听 0 个参数.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	public void AddEventListener (string eventCode, Action listener)
	{
		CheckAnd_AddNewListener (eventCode, listener);

		// Delegate + with null yields the listener itself. Adding the same handler twice makes it
		// run twice per trigger.
		eventDict [eventCode] = (Action)eventDict [eventCode] + listener;  
	}

	/// <summary>
	/// 添加事件监听 1 个参数.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void AddEventListener<T> (string eventCode, Action<T> listener)
	{
		CheckAnd_AddNewListener (eventCode, listener);

		eventDict [eventCode] = (Action<T>)eventDict [eventCode] + listener;  
	}

	/// <summary>
	/// 添加事件监听 2个参数.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void AddEventListener<T, U> (string eventCode, Action<T, U> listener)
	{
		CheckAnd_AddNewListener (eventCode, listener);

		eventDict [eventCode] = (Action<T, U>)eventDict [eventCode] + listener;  
	}

	/// <summary>
	/// 添加事件监听 3个参数.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void AddEventListener<T, U, K> (string eventCode, Action<T, U, K> listener)
	{
		CheckAnd_AddNewListener (eventCode, listener);

		eventDict [eventCode] = (Action<T, U, K>)eventDict [eventCode] + listener;  
	}


	/// <summary>
	/// 移除事件监听 无参数.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	public void RemoveEventListener (string eventCode, Action listener)
	{
		if (CheckIsCanRemoveListener (eventCode, listener)) {
			// Removes the last matching occurrence. When none remain, the entry becomes null but
			// the key stays.
			eventDict [eventCode] = (Action)eventDict [eventCode] - listener;
		}
	}

	/// <summary>
	/// 移除事件监听 1 个参数
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void RemoveEventListener<T> (string eventCode, Action<T> listener)
	{
		if (CheckIsCanRemoveListener (eventCode, listener)) {
			// Same rule as above: the key is kept with a null value once the last handler goes.
			eventDict [eventCode] = (Action<T>)eventDict [eventCode] - listener;
		}
	}

	/// <summary>
	///  移除事件监听 2 个参数
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void RemoveEventListener<T, U> (string eventCode, Action<T, U> listener)
	{
		if (CheckIsCanRemoveListener (eventCode, listener)) {
			eventDict [eventCode] = (Action<T, U>)eventDict [eventCode] - listener;
		}
	}

	/// <summary>
	/// 移除事件监听 3 个参数.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="listener">Listener.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void RemoveEventListener<T, U, K> (string eventCode, Action<T, U, K> listener)
	{
		if (CheckIsCanRemoveListener (eventCode, listener)) {
			eventDict [eventCode] = (Action<T, U, K>)eventDict [eventCode] - listener; 
		}
	}


	/// <summary>
	/// 触发事件 0 个参数
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	public void TriggerEvent (string eventCode)
	{
		System.Delegate d = null;

		// Unknown codes and codes with no handlers are ignored silently.
		if (eventDict.TryGetValue (eventCode, out d)) {
			if (d == null) {
				return;
			}

			// The list is a snapshot, so handlers that add or remove listeners during this call do
			// not change this pass.
			System.Delegate[] delegteArray = d.GetInvocationList ();
			for (int i = 0; i < delegteArray.Length; i++) {
				// A mismatch throws, and handlers later in the list are not called.
				if (delegteArray [i].GetType () != typeof(Action)) {
					throw new Exception (String.Format (
                        "triggerEvnet {0} error : eventCode of parameters are not match.", 
						eventCode
					));
				}
				Action callBack = (Action)delegteArray [i];
				// Each handler's exception is logged, so one failing handler does not stop the
				// rest.
				try {
					callBack ();
				} catch (Exception e) {
					Debug.LogError (e.ToString ());
				}
			}
		}
	}

	/// <summary>
	/// 触发事件 1个参数
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="params01">Params1.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public void TriggerEvent<T> (string eventCode, T params01)
	{
		System.Delegate d = null;

		if (eventDict.TryGetValue (eventCode, out d)) {
			if (d == null) {
				return;
			}

			System.Delegate[] delegteArray = d.GetInvocationList ();
			for (int i = 0; i < delegteArray.Length; i++) {
				// The type must match exactly. An Action<object> handler is not called by
				// TriggerEvent<string>; it throws here instead.
				if (delegteArray [i].GetType () != typeof(Action<T>)) {
					throw new Exception (String.Format (
                        "triggerEvnet {0} error : eventCode of parameters are not match. Needed type {1}, given p1 type {2}.", 
						eventCode,
						delegteArray [i].GetType (),
						params01.GetType ()
					));
				}
				Action<T> callBack = (Action<T>)delegteArray [i];
				try {
					callBack (params01);
				} catch (Exception e) {
					Debug.LogError (e.ToString ());
				}
			}
		}
	}

	/// <summary>
	/// 触发事件 2个参数.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="params01">Params1.</param>
	/// <param name="params02">Params2.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	/// <typeparam name="U">The 2nd type parameter.</typeparam>
	public void TriggerEvent<T, U> (string eventCode, T params01, U params02)
	{
		System.Delegate d = null;

		if (eventDict.TryGetValue (eventCode, out d)) {
			if (d == null) {
				return;
			}

			System.Delegate[] delegteArray = d.GetInvocationList ();
			for (int i = 0; i < delegteArray.Length; i++) {
				// Same exact-type rule, with both argument types included in the message.
				if (delegteArray [i].GetType () != typeof(Action<T, U>)) {
					throw new Exception (String.Format (
                        "triggerEvnet {0} error : eventCode of parameters are not match. Needed type{1}, given p1 p2 type [{2}], [type{3}].",
						eventCode,
						delegteArray [i].GetType (),
						params01.GetType (),
						params02.GetType ()
					));
				}
				Action<T, U> callBack = (Action<T, U>)delegteArray [i];
				try {
					callBack (params01, params02);
				} catch (Exception e) {
					Debug.LogError (e.ToString ());
				}
			}
		}
	}

	/// <summary>
	/// 触发事件 3个参数.
	/// </summary>
	/// <param name="eventCode">Event code.</param>
	/// <param name="params01">Params1.</param>
	/// <param name="params02">Params2.</param>
	/// <param name="params03">Params3.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	/// <typeparam name="U">The 2nd type parameter.</typeparam>
	/// <typeparam name="K">The 3rd type parameter.</typeparam>
	public void TriggerEvent<T, U, K> (string eventCode, T params01, U params02, K params03)
	{
		System.Delegate d = null;

		if (eventDict.TryGetValue (eventCode, out d)) {
			if (d == null) {
				return;
			}

			System.Delegate[] delegteArray = d.GetInvocationList ();
			for (int i = 0; i < delegteArray.Length; i++) {
				// Same exact-type rule for three arguments.
				if (delegteArray [i].GetType () != typeof(Action<T, U, K>)) {
					throw new Exception (String.Format (
                        "triggerEvnet {0} error : eventCode of parameters are not match. Needed type{1}, given p1 p2 p3 type [{2}], [type{3}],[{4}].",
						eventCode,
						delegteArray [i].GetType (),
						params01.GetType (),
						params02.GetType (),
						params03.GetType ()
					));
				}
				Action<T, U, K> callBack = (Action<T, U, K>)delegteArray [i];
				try {
					callBack (params01, params02, params03);
				} catch (Exception e) {
					// Only the message is logged here, without the stack trace that the other
					// overloads log.
					Debug.LogError (e.Message);
				}
			}
		}
	}
	#endregion
}
