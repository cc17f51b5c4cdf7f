// Stand-in for Unity's engine (Renderer and its kinds, Material, Shader, Mesh, MeshFilter, Texture, Sprite, Light,
// ParticleSystem): they keep their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Behaviour
	{
		public Material sharedMaterial;
		[NonSerialized] bool ownMaterial;

		// Like Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					// Unity names this copy with an " (Instance)" suffix; here it keeps the source
					// material's name.
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}

		public virtual Bounds bounds
		{
			// A zero-size box at the transform's position, unlike Unity, whose bounds enclose the
			// rendered mesh in world space.
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		// The sprite's box, scaled and placed by the transform (no rotation).
		public override Bounds bounds
		{
			get
			{
				if (sprite == null)
					return base.bounds;
				Bounds b = sprite.bounds;
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(b.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(b.center), size);
			}
		}
	}

	public sealed class LineRenderer : Renderer
	{
		public readonly List<Vector3> positions = new List<Vector3>();
		public Color startColor = Color.white, endColor = Color.white;

		public void SetVertexCount(int count)
		{
			while (positions.Count < count)
				positions.Add(Vector3.zero);
			if (positions.Count > count)
				positions.RemoveRange(count, positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}

	public sealed class Shader : Object
	{
		Shader()
		{
		}

		public static Shader Find(string name)
		{
			// Any name gives a new Shader here; Unity's Find returns null for a shader it does not
			// know.
			return new Shader { name = name };
		}
	}

	public sealed class Material : Object
	{
		public int renderQueue = 2000;
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		/// <summary>
		/// The shader argument is ignored and no shader is kept, unlike Unity's material, which
		/// draws with it.
		/// </summary>
		public Material(Shader shader)
		{
		}

		public Material(Material source)
		{
			name = source.name;
			renderQueue = source.renderQueue;
			properties = new Dictionary<string, object>(source.properties);
		}

		internal override Object CopyAsset()
		{
			return new Material(this);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color GetColor(string propertyName)
		{
			return properties.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color)
		{
			properties[propertyName] = color;
		}

		public float GetFloat(string propertyName)
		{
			return properties.TryGetValue(propertyName, out object v) && v is float f ? f : 0f;
		}

		public void SetFloat(string propertyName, float value)
		{
			properties[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			return properties.TryGetValue(propertyName, out object v) ? v as Texture : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			properties[propertyName] = texture;
		}
	}

	public sealed class Mesh : Object
	{
		/// <summary>
		/// Unity's array getters return copies, so element edits need the array assigned back;
		/// these fields are the arrays themselves, and tangents are Vector3 where Unity uses
		/// Vector4.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector3[] tangents = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public int vertexCount
		{
			get { return vertices.Length; }
		}

		internal override Object CopyAsset()
		{
			var m = new Mesh { name = name };
			m.vertices = (Vector3[])vertices.Clone();
			m.normals = (Vector3[])normals.Clone();
			m.tangents = (Vector3[])tangents.Clone();
			m.uv = (Vector2[])uv.Clone();
			m.colors = (Color[])colors.Clone();
			m.triangles = (int[])triangles.Clone();
			return m;
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] bool ownMesh;

		// Like Unity, the first read gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (!ownMesh)
				{
					sharedMesh = sharedMesh != null ? (Mesh)sharedMesh.CopyAsset() : new Mesh();
					ownMesh = true;
				}
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				ownMesh = true;
			}
		}
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are dropped; Unity's texture keeps them.
		/// </summary>
		public Texture2D(int width, int height)
		{
		}
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
		}

		public bool isPowerOfTwo
		{
			set { }
		}

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}
	}

	public sealed class Sprite : Object
	{
		public Bounds bounds { get; private set; }

		Sprite()
		{
		}

		// Size in units is the rect over pixelsPerUnit, around the pivot (0..1 of the rect).
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
			var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
			return new Sprite { bounds = new Bounds(center, size) };
		}
	}

	public enum LightType
	{
		Directional = 1,
		Point
	}

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
	}

	// Plays for duration seconds unless it loops; nothing emitted.
	public sealed class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float timeField;

		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		public void Play()
		{
			if (!paused)
				timeField = 0f;
			playing = true;
			paused = false;
			Host.playing.Add(this);
		}

		public void Stop()
		{
			playing = paused = false;
			timeField = 0f;
			Host.playing.Remove(this);
		}

		public void Pause()
		{
			paused = playing;
		}

		internal override void EngineEnable()
		{
			if (playOnAwake)
				Play();
		}

		internal override void EngineDisable()
		{
			Stop();
		}

		internal override void EngineTick(float dt)
		{
			if (!playing || paused)
				return;
			timeField += dt;
			if (timeField >= duration)
			{
				if (loop)
					timeField %= duration;
				else
					Stop();
			}
		}
	}
}
