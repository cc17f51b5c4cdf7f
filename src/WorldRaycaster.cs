/*
 * Graphic raycaster whose event sort priority is set from the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldRaycaster : GraphicRaycaster
{
	[SerializeField]
	private int SortOrder;

	public override int sortOrderPriority
	{
		get { return SortOrder; }
	}
}
