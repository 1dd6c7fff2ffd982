// Stand-in for Unity's engine (UnityEngine): renderers, sprites, materials, shaders, lights, cameras,
// particle systems, text meshes and canvases. Nothing is drawn: each holds its values for the scripts
// (and the start) to read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Texture2D : Object { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		/// <summary>The shader of that name (the same one each time).</summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s)) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	/// <summary>A shader and its colour properties by name. Like a sprite material, it has "_Color" (white).</summary>
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Shader shader { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = ReferenceEquals(shader, null) ? "" : shader.name;
			m_Colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
		}

		public bool HasProperty(string name) { return name != null && m_Colors.ContainsKey(name); }

		/// <summary>The colour set for that property; transparent black if it has none.</summary>
		public Color GetColor(string name)
		{
			Color c;
			return name != null && m_Colors.TryGetValue(name, out c) ? c : default(Color);
		}

		public void SetColor(string name, Color value)
		{
			if (name != null) m_Colors[name] = value;
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material m_Shared;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }

		[NonSerialized] Material m_Own;

		/// <summary>This renderer's own copy of its material, made on first use (and again after another
		/// material is assigned), so that changing it changes no other renderer.</summary>
		public Material material
		{
			get
			{
				if (ReferenceEquals(m_Shared, null)) m_Shared = new Material(Shader.Find("Sprites/Default"));
				if (!ReferenceEquals(m_Shared, m_Own))
				{
					m_Own = new Material(m_Shared);
					m_Own.name = m_Shared.name + " (Instance)";
					m_Shared = m_Own;
				}
				return m_Own;
			}
			set { m_Shared = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public Color color { get; set; }
		public float intensity { get; set; } = 1f;
	}

	/// <summary>An orthographic camera with a 16:9 view centred on its position.</summary>
	public class Camera : Behaviour
	{
		const float Aspect = 16f / 9f;

		public float orthographicSize { get; set; } = 5f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera"; null if none.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		/// <summary>Viewport (0..1 across and up, z = distance ahead) to world.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * Aspect;
			return new Vector3(c.x + (position.x - 0.5f) * 2f * halfWidth,
				c.y + (position.y - 0.5f) * 2f * halfHeight,
				c.z + position.z);
		}
	}

	/// <summary>Nothing is emitted: it only knows whether it is playing.</summary>
	public class ParticleSystem : Component
	{
		[NonSerialized] bool m_Playing;

		public bool isPlaying { get { return m_Playing; } }

		/// <summary>Plays this system and the ones below it.</summary>
		public void Play()
		{
			foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) ps.m_Playing = true;
		}

		/// <summary>Stops this system and the ones below it.</summary>
		public void Stop()
		{
			foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) ps.m_Playing = false;
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component { }

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public string sortingLayerName { get; set; }
	}
}
