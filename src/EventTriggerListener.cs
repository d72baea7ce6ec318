/*
 * Forwards Unity EventSystem pointer callbacks (click, enter, down, up, exit) to per-object
 * delegate fields, each passing the component's own GameObject and its pos value. Get finds or
 * adds the component, and callers then assign the delegates they need. The static helpers wire
 * Button and Toggle events, optionally playing the button sound through AudioManager before
 * running the callback, and bind fixed arguments that are captured when the listener is
 * registered. The AddEventListener overloads put entries on an EventTrigger component for a chosen
 * EventTriggerType, creating that component if the object has none.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each handler reads its delegate field when the event fires, so a delegate assigned or replaced
/// after Get takes effect on the next event.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	public delegate void DelegateOnPointDown(GameObject go, int pos);

	public delegate void DelegateOnPointerEnter(GameObject go, int pos);

	public delegate void DelegateClick(GameObject go, int pos);

	public delegate void DelegateOnPointerExit(GameObject go, int pos);

	public delegate void DelegateOnPointerUp(GameObject go, int pos);

	/// <summary>
	/// Passed unchanged as the second argument to every delegate; nothing here sets it, so it stays
	/// 0 unless a caller assigns it.
	/// </summary>
	public int pos;

	public DelegateClick onClick;

	public DelegateOnPointerEnter onEnter;

	public DelegateOnPointDown onPointDown;

	public DelegateOnPointerExit onExit;

	public DelegateOnPointerUp onUp;

	/// <summary>
	/// Repeated calls on the same object return one instance, so "onClick =" replaces any earlier
	/// handler while "+=" adds to it.
	/// </summary>
	public static EventTriggerListener Get(GameObject go)
	{
		EventTriggerListener eventTriggerListener = go.GetComponent<EventTriggerListener>();
		if (eventTriggerListener == null)
		{
			eventTriggerListener = go.AddComponent<EventTriggerListener>();
		}
		return eventTriggerListener;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// With no subscriber the event is ignored; the same null check guards each of the other
		// four handlers.
		if (onClick != null)
		{
			onClick(base.gameObject, pos);
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (onEnter != null)
		{
			onEnter(base.gameObject, pos);
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (onPointDown != null)
		{
			onPointDown(base.gameObject, pos);
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (onExit != null)
		{
			onExit(base.gameObject, pos);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (onUp != null)
		{
			onUp(base.gameObject, pos);
		}
	}

	/// <summary>
	/// Find-or-add, shared by every AddEventListener overload so all their entries land on a single
	/// EventTrigger per object.
	/// </summary>
	private static EventTrigger GetEventTrigger(GameObject go)
	{
		EventTrigger eventTrigger = go.GetComponent<EventTrigger>();
		if (eventTrigger == null)
		{
			eventTrigger = go.AddComponent<EventTrigger>();
		}
		return eventTrigger;
	}

	/// <summary>
	/// A null toggle is ignored silently. isNeedClickAudio is captured at registration, and each
	/// call adds another listener, so registering twice runs the callback twice per change.
	/// </summary>
	public static void OnToggleValueChangedListener(Toggle toggle, Action<bool> listener, bool isNeedClickAudio = true)
	{
		if (toggle == null)
		{
			return;
		}
		toggle.onValueChanged.AddListener(delegate(bool value)
		{
			if (isNeedClickAudio)
			{
				AudioManager.instance.PlayEffect(SoundType.Sound_Button);
			}
			listener(value);
		});
	}

	/// <summary>
	/// Same pattern as the toggle helper: the sound plays first, then the listener runs, and a null
	/// button is ignored.
	/// </summary>
	public static void OnClickAddListener(Button button, Action listener, bool isNeedClickAudio = true)
	{
		if (button == null)
		{
			return;
		}
		button.onClick.AddListener(delegate
		{
			if (isNeedClickAudio)
			{
				AudioManager.instance.PlayEffect(SoundType.Sound_Button);
			}
			listener();
		});
	}

	/// <summary>
	/// Unlike the non-generic overload, this one plays no sound. p1 is captured now, so every click
	/// passes that same value; for example, registering with 3 passes 3 on each click.
	/// </summary>
	public static void OnClickAddListener<T>(Button button, Action<T> listener, T p1)
	{
		if (!(button == null))
		{
			button.onClick.AddListener(delegate
			{
				listener(p1);
			});
		}
	}

	/// <summary>
	/// The Button is looked up on go; go itself is not null-checked, and an object without a Button
	/// gets no listener.
	/// </summary>
	public static void OnClickAddListener<T, U>(GameObject go, Action<T, U> listener, T p1, U p2)
	{
		Button button = go.transform.GetComponent<Button>();
		if (!(button == null))
		{
			button.onClick.AddListener(delegate
			{
				listener(p1, p2);
			});
		}
	}

	public static void OnClickAddListener<T, U, K>(GameObject go, Action<T, U, K> listener, T p1, U p2, K p3)
	{
		Button button = go.transform.GetComponent<Button>();
		if (!(button == null))
		{
			button.onClick.AddListener(delegate
			{
				listener(p1, p2, p3);
			});
		}
	}

	/// <summary>
	/// Each call appends a new Entry even when one with the same eventID already exists, and the
	/// event data the trigger supplies is discarded.
	/// </summary>
	public static void AddEventListener(EventTriggerType type, GameObject go, Action listener)
	{
		EventTrigger eventTrigger = GetEventTrigger(go);
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		entry.callback.AddListener(delegate
		{
			listener();
		});
		eventTrigger.triggers.Add(entry);
	}

	/// <summary>
	/// p1 is captured when the entry is built and is passed on every firing of this event type.
	/// </summary>
	public static void AddEventListener<T>(EventTriggerType type, GameObject go, Action<T> listener, T p1)
	{
		EventTrigger eventTrigger = GetEventTrigger(go);
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		entry.callback.AddListener(delegate
		{
			listener(p1);
		});
		eventTrigger.triggers.Add(entry);
	}

	public static void AddEventListener<T, U>(EventTriggerType type, GameObject go, Action<T, U> listener, T p1, U p2)
	{
		EventTrigger eventTrigger = GetEventTrigger(go);
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		entry.callback.AddListener(delegate
		{
			listener(p1, p2);
		});
		eventTrigger.triggers.Add(entry);
	}

	public static void AddEventListener<T, U, K>(EventTriggerType type, GameObject go, Action<T, U, K> listener, T p1, U p2, K p3)
	{
		EventTrigger eventTrigger = GetEventTrigger(go);
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		entry.callback.AddListener(delegate
		{
			listener(p1, p2, p3);
		});
		eventTrigger.triggers.Add(entry);
	}
}
