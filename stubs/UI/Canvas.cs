// Stand-in for Unity's UI (Canvas, CanvasGroup, GraphicRaycaster, RectTransformUtility): nothing drawn, only what the scripts call.
using UnityEngine;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public static class RectTransformUtility
	{
		/// <summary>
		/// Meets the camera's ray through the screen point with the plane of the rect; without a
		/// camera the screen point itself is taken.
		/// </summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			if (cam == null)
			{
				worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0f);
				return true;
			}
			Ray ray = cam.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f));
			Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
			float distance;
			if (!plane.Raycast(ray, out distance))
			{
				worldPoint = Vector3.zero;
				return false;
			}
			worldPoint = ray.GetPoint(distance);
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class GraphicRaycaster : MonoBehaviour
	{
		public virtual int sortOrderPriority
		{
			get { return int.MinValue; }
		}
	}
}
