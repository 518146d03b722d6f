// Stand-in for Unity's rendering types (Unity 4.6): renderers, materials, shaders, textures, meshes, cameras, lights,
// text meshes, particle systems, gizmos. Nothing is drawn; they keep the state the code reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1 }
	public enum TextureFormat { RGBA32 = 4 }

	public class Shader : Object
	{
		/// <summary>
		/// This always returns a new Shader with the given name, even for a name Unity could not
		/// find, where Unity returns null.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		internal int w = 1, h = 1;
		public virtual int width { get => w; set => w = value; }
		public virtual int height { get => h; set => h = value; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format { get; private set; }
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) { w = width; h = height; this.format = format; pixels = new Color[Math.Max(0, width * height)]; }
		/// <summary>
		/// Out-of-range coordinates are clamped to the edge, whereas Unity applies the texture's
		/// wrap mode, which repeats by default.
		/// </summary>
		public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1); return pixels.Length == 0 ? Color.clear : pixels[y * w + x]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
		public void Apply() { }
		public void Compress(bool highQuality) { }
		public bool Resize(int width, int height) { w = width; h = height; pixels = new Color[width * height]; return true; }
		// PNG is not encoded: the bytes hold the size and the RGBA pixels, which LoadImage reads back.
		public byte[] EncodeToPNG()
		{
			var b = new byte[8 + pixels.Length * 4];
			BitConverter.GetBytes(w).CopyTo(b, 0); BitConverter.GetBytes(h).CopyTo(b, 4);
			for (int i = 0; i < pixels.Length; i++) { Color32 c = pixels[i]; b[8 + 4 * i] = c.r; b[9 + 4 * i] = c.g; b[10 + 4 * i] = c.b; b[11 + 4 * i] = c.a; }
			return b;
		}
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 8) return false;
			// A real PNG: take its size from the IHDR chunk, pixels stay blank.
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{ Resize(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]); return true; }
			int nw = BitConverter.ToInt32(data, 0), nh = BitConverter.ToInt32(data, 4);
			if (nw <= 0 || nh <= 0 || data.Length != 8 + nw * nh * 4) return false;
			Resize(nw, nh);
			for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(data[8 + 4 * i], data[9 + 4 * i], data[10 + 4 * i], data[11 + 4 * i]);
			return true;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		internal Material() : this((Shader)null) { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; renderQueue = source.renderQueue; name = source.name;
			foreach (var kv in source.props) props[kv.Key] = kv.Value;
		}
		T Get<T>(string n, T def) => props.TryGetValue(n, out var v) && v is T t ? t : def;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float v) { props[n] = v; }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
	}

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get => m ?? (m = new Mesh { name = "Mesh" }); set => m = value; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool castShadows = true;
		// Unity gives each renderer its own copy of the shared material on first use of .material.
		public Material sharedMaterial { get; set; }
		public Material material
		{
			// The copy keeps the shared material's name, whereas Unity appends " (Instance)" to
			// the name of the material it creates here.
			get { if (mat == null) { mat = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null); if (sharedMaterial == null) sharedMaterial = mat; } return mat; }
			set { mat = value; sharedMaterial = value; }
		}
		/// <summary>
		/// Every renderer is treated as a unit cube at the transform's position, scaled by
		/// lossyScale, with rotation and mesh ignored, whereas Unity gives the world bounds of the
		/// rendered geometry.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();
		public Camera() { all.Add(this); }
		public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic;
		public int cullingMask = -1;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public float aspect => (float)Screen.width / Screen.height;

		static IEnumerable<Camera> Live()
		{
			all.RemoveAll(c => !Alive(c));
			foreach (var c in all) if (c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy) yield return c;
		}
		public static Camera[] allCameras { get { var l = new List<Camera>(Live()); return l.ToArray(); } }
		public static Camera main { get { foreach (var c in Live()) if (c.gameObject.CompareTag("MainCamera")) return c; return null; } }

		// A fixed mapping: the camera looks along its forward axis; viewport (0..1, 0..1, distance) spans the frustum.
		Vector3 Half(float d) { float hh = orthographic ? orthographicSize : d * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); return new Vector3(hh * aspect, hh, 0); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 h = Half(v.z), local = new Vector3((v.x * 2f - 1f) * h.x, (v.y * 2f - 1f) * h.y, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position), h = Half(local.z);
			return new Vector3(h.x == 0 ? 0.5f : local.x / h.x * 0.5f + 0.5f, h.y == 0 ? 0.5f : local.y / h.y * 0.5f + 0.5f, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.rotation * Vector3.forward);
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
	}

	public class ParticleSystem : Component
	{
		bool playing, emitting = true;
		float playedAt = -1f, stoppedAt = -1f;
		public bool loop = true, playOnAwake = true;
		public float duration = 5f, startLifetime = 5f, startSpeed = 5f, emissionRate = 10f;
		public int maxParticles = 1000;
		public bool enableEmission { get => emitting; set => emitting = value; }
		int particleCount;

		IEnumerable<ParticleSystem> Each(bool withChildren)
		{
			if (!withChildren) { yield return this; yield break; }
			foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) yield return p;
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (var p in Each(withChildren)) { p.playing = true; p.playedAt = Time.time; p.stoppedAt = -1f; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in Each(withChildren)) if (p.playing) { p.playing = false; p.stoppedAt = Time.time; } }
		public void Clear(bool withChildren) { foreach (var p in Each(withChildren)) { p.particleCount = 0; p.stoppedAt = -1f; } }
		public void Emit(int count) { particleCount = Math.Min(maxParticles, particleCount + Math.Max(0, count)); stoppedAt = Time.time; }
		public bool IsAlive() { return IsAlive(true); }
		// Alive while emitting (a loop forever, else for its duration) and for one particle lifetime after that.
		public bool IsAlive(bool withChildren)
		{
			foreach (var p in Each(withChildren))
			{
				if (p.playing && (p.loop || Time.time - p.playedAt < p.duration + p.startLifetime)) return true;
				if (p.stoppedAt >= 0f && Time.time - p.stoppedAt < p.startLifetime) return true;
			}
			return false;
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
