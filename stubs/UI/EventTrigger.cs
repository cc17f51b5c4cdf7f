// Stand-in for Unity's UI events (UnityEngine.EventSystems, UnityEngine.Events): the host delivers the pointer events.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
			{
				call(arg0);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Unity's enum also has PointerExit, PointerClick, Drag and more; this stub keeps only three.
	/// </summary>
	public enum EventTriggerType
	{
		PointerEnter,
		PointerDown,
		PointerUp
	}

	public class BaseEventData
	{
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> delegates = new List<Entry>();
	}
}
