// Stand-in for Unity's UI event system (host-only, not Unity API): the host points at a UI object.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>
		/// Delivers a pointer event to the matching entries of go's enabled EventTriggers, as the event
		/// system would when the pointer meets go: nothing for an inactive object or one under a
		/// CanvasGroup that does not block raycasts.
		/// </summary>
		public static void Pointer(GameObject go, EventTriggerType type)
		{
			if (go == null || !go.activeInHierarchy)
			{
				return;
			}
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.blocksRaycasts)
				{
					return;
				}
			}
			BaseEventData data = new BaseEventData();
			foreach (EventTrigger trigger in go.GetComponents<EventTrigger>())
			{
				if (!trigger.enabled)
				{
					continue;
				}
				foreach (EventTrigger.Entry entry in trigger.delegates.ToArray())
				{
					if (entry.eventID == type && entry.callback != null)
					{
						entry.callback.Invoke(data);
					}
				}
			}
		}
	}
}
