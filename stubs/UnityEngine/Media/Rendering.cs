// Stand-in for the Unity engine's rendering assets and renderers (UnityEngine): materials, shaders, meshes, textures, sprites,
// renderers, line and particle systems, DynamicGI, Gizmos and QualitySettings, all as state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static Shader() { EngineLoop.Resetting += known.Clear; }
		Shader() { }

		// Host-facing: makes a shader findable by name (cleared on EngineLoop.Reset).
		public static Shader Register(string name)
		{
			if (!known.TryGetValue(name, out var s)) known[name] = s = new Shader { name = name };
			return s;
		}

		public static Shader Find(string name) => known.TryGetValue(name, out var s) ? s : null;

		// Stable for the whole process, so cached ids stay valid across resets.
		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = -1;
		readonly Dictionary<int, object> props = new Dictionary<int, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			props = new Dictionary<int, object>(source.props);
		}

		T Get<T>(int id, T fallback) => props.TryGetValue(id, out var v) && v is T t ? t : fallback;

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
		public void SetColor(int id, Color value) => props[id] = value;
		public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
		public Color GetColor(int id) => Get(id, Color.white);
		public void SetFloat(int id, float value) => props[id] = value;
		public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
		public float GetFloat(int id) => Get(id, 0f);
		public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
		public void SetTexture(int id, Texture value) => props[id] = value;
		public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
		public Texture GetTexture(int id) => Get<Texture>(id, null);
		// Offsets are kept under the complement of the texture's id.
		public void SetTextureOffset(string name, Vector2 value) => SetTextureOffset(Shader.PropertyToID(name), value);
		public void SetTextureOffset(int id, Vector2 value) => props[~id] = value;
		public Vector2 GetTextureOffset(string name) => GetTextureOffset(Shader.PropertyToID(name));
		public Vector2 GetTextureOffset(int id) => Get(~id, Vector2.zero);
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
	}

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_UV = new Vector2[0];
		int[] m_Triangles = new int[0];

		// Like the engine, the arrays are copied in and out.
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = (Vector2[])value.Clone(); }
		public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = (int[])value.Clone(); }

		public void Clear() { m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_UV = new Vector2[0]; m_Triangles = new int[0]; }
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		public Mesh sharedMesh { get => shared; set => shared = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[1];
		readonly List<Material> owned = new List<Material>();
		internal Color emissive;

		public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }

		// The first read of a slot swaps its shared material for a copy owned by this renderer.
		Material Own(int i)
		{
			var m = mats[i];
			if (m == null || owned.Contains(m)) return m;
			var copy = new Material(m) { name = m.name + " (Instance)" };
			owned.Add(copy);
			return mats[i] = copy;
		}

		public Material material
		{
			get => mats.Length > 0 ? Own(0) : null;
			set { sharedMaterial = value; owned.Add(value); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];

		// Like the engine, an index outside the line's points is ignored.
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Length) points[index] = position; }
		public Vector3 GetPosition(int index) => points[index];
	}

	// A system loops by default, so once played it keeps playing.
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		// With its children, as the engine's Play() does.
		public void Play() { foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true; }
	}

	public static class DynamicGI
	{
		public static void SetEmissive(Renderer renderer, Color color) => renderer.emissive = color;
		// Host-facing: the last emissive colour set on a renderer.
		public static Color GetEmissive(Renderer renderer) => renderer.emissive;
	}

	// Editor drawing: nothing is kept.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class QualitySettings
	{
		public static readonly string[] names = { "Low", "Medium", "High" };
		static int level = names.Length - 1;
		static QualitySettings() { EngineLoop.Resetting += () => level = names.Length - 1; }
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, names.Length - 1);
	}
}
