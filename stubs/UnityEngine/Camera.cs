// Stand-in for Unity's engine (UnityEngine.Camera): projection maths only, nothing drawn.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public RenderTexture targetTexture;

		// The enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.objects)
					if (go.IsLive && go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		public bool isOrthoGraphic
		{
			get { return orthographic; }
		}

		// Screen width over height.
		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public void Render()
		{
		}

		// Half height of the view at distance z (camera space).
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 q = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(q.z);
			float w = h * aspect;
			return new Vector3((q.x / w + 1f) * 0.5f * Screen.width, (q.y / h + 1f) * 0.5f * Screen.height, q.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			float w = h * aspect;
			var q = new Vector3((position.x / Screen.width * 2f - 1f) * w, (position.y / Screen.height * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * q;
		}

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : (origin - transform.position).normalized;
			return new Ray(origin, direction);
		}
	}
}
