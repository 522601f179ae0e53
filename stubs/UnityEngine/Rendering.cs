// Stand-in for Unity's cameras, textures, materials, meshes, renderers and screenshots: state is kept and read back, nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public RenderTexture targetTexture { get; set; }
		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
		// Half the view's height in world units at distance z along the camera's forward (+z).
		float HalfHeight(float z) => orthographic ? orthographicSize : z * MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z);
			return new Vector3((p.x / (h * aspect) + 1f) * 0.5f * pixelWidth, (p.y / h + 1f) * 0.5f * pixelHeight, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var p = new Vector3((position.x / pixelWidth * 2f - 1f) * h * aspect, (position.y / pixelHeight * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * p;
		}
	}

	public enum RenderTextureFormat { ARGB32 = 0, Default = 7, RGB111110Float = 22 }
	public enum RenderTextureReadWrite { Default = 0, Linear = 1 }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class RenderTexture : Texture
	{
		static readonly List<RenderTexture> released = new List<RenderTexture>();
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		/// <summary>
		/// readWrite is ignored here, whereas in Unity it chooses between sRGB and linear color
		/// conversion.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
		{
			this.width = width; this.height = height; this.depth = depth; this.format = format;
		}
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			RenderTexture rt = released.Find(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
			if (rt == null) return new RenderTexture(width, height, depthBuffer, format);
			released.Remove(rt);
			return rt;
		}
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !released.Contains(temp)) released.Add(temp); }
	}

	public sealed class Texture2D : Texture
	{
		internal readonly byte[] pixels; // RGBA, rows from the bottom as in Unity
		public TextureFormat format { get; }
		/// <summary>
		/// mipChain is ignored and no mip levels are kept. pixels holds 4 bytes a pixel for either
		/// format, whereas Unity's RGB24 data has 3.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width; this.height = height; format = textureFormat; pixels = new byte[width * height * 4];
		}
		// The screen is blank: every pixel read from it is opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// Only the size of source is used. Its x and y make no difference, since every pixel
			// read is the same.
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
				{
					int i = ((destY + y) * width + destX + x) * 4;
					pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
					pixels[i + 3] = 255;
				}
		}
		/// <summary>
		/// Does nothing, since there is no GPU copy to upload and EncodeToPNG reads pixels
		/// directly.
		/// </summary>
		public void Apply() { }
	}

	public static class ImageConversion
	{
		public static byte[] EncodeToPNG(this Texture2D tex) => Png(tex.width, tex.height, tex.format == TextureFormat.RGB24 ? 3 : 4, tex.pixels);

		// A PNG of 8-bit RGB (3 channels) or RGBA (4) pixels; rgba holds 4 bytes a pixel, bottom row first; null is all black.
		internal static byte[] Png(int w, int h, int channels, byte[] rgba)
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, w); BigEndian(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = (byte)(channels == 3 ? 2 : 6);
			Chunk(png, "IHDR", ihdr);
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
			{
				var row = new byte[w * channels];
				for (int y = h - 1; y >= 0; y--)
				{
					if (rgba != null) for (int x = 0; x < w; x++) Buffer.BlockCopy(rgba, (y * w + x) * 4, row, x * channels, channels);
					z.WriteByte(0);
					z.Write(row);
				}
			}
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[data.Length + 12];
			BigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < b.Length - 4; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1u)));
			}
			BigEndian(b, b.Length - 4, (int)~crc);
			s.Write(b);
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
	}

	public static class ScreenCapture
	{
		// A relative name goes under Application.persistentDataPath, as on Unity's mobile players.
		public static void CaptureScreenshot(string filename, int superSize = 1)
		{
			int s = Math.Max(superSize, 1);
			// Writes the file at once and all black, whereas Unity writes the rendered frame once
			// the current frame ends.
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), ImageConversion.Png(Screen.width * s, Screen.height * s, 3, null));
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// Copies nothing, whereas Unity draws source into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		/// <summary>
		/// Does nothing, whereas Unity makes rt the active render target.
		/// </summary>
		public static void SetRenderTarget(RenderTexture rt) { }
	}

	public static class GL
	{
		/// <summary>
		/// Does nothing, whereas Unity clears the active render target.
		/// </summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
		Shader() { }
		public static Shader Find(string name)
		{
			// Any name gives a shader, made on the first request and returned again after that,
			// whereas Unity gives null for a shader it cannot find.
			if (!byName.TryGetValue(name, out Shader s)) byName[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		// Replaced, never changed in place: a copy made field by field (Object.Instantiate) keeps its own values.
		Dictionary<string, object> props = new Dictionary<string, object>();
		internal Renderer owner;
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; props = source.props; }

		void Set(string name, object value) => props = new Dictionary<string, object>(props) { [name] = value };
		T Get<T>(string name, T otherwise = default) => props.TryGetValue(name, out object o) && o is T t ? t : otherwise;

		public void SetFloat(string name, float value) => Set(name, value);
		public float GetFloat(string name) => Get<float>(name);
		public void SetVector(string name, Vector4 value) => Set(name, value);
		public Vector4 GetVector(string name) => Get<Vector4>(name);
		public void SetColor(string name, Color value) => Set(name, value);
		public Color GetColor(string name) => Get<Color>(name);
		public void SetTexture(string name, Texture value) => Set(name, value);
		public Texture GetTexture(string name) => Get<Texture>(name);
		// Kept as Unity keeps it: the vector <name>_ST holds scale (x, y) and offset (z, w).
		public void SetTextureOffset(string name, Vector2 value)
		{
			Vector4 st = Get(name + "_ST", new Vector4(1f, 1f, 0f, 0f));
			st.z = value.x; st.w = value.y;
			Set(name + "_ST", st);
		}
		public Vector2 GetTextureOffset(string name) { Vector4 st = Get<Vector4>(name + "_ST"); return new Vector2(st.z, st.w); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
		public Vector3[] vertices { get => Copy(verts); set => verts = Copy(value); }
		public Vector2[] uv { get => Copy(uvs); set => uvs = Copy(value); }
		public int[] triangles { get => Copy(tris); set => tris = Copy(value); }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
		// The first read makes this renderer its own copy of sharedMaterial, as Unity does.
		public Material material
		{
			get
			{
				Material m = sharedMaterial;
				if (m != null && m.owner != this) { sharedMaterial = m = new Material(m) { name = m.name + " (Instance)", owner = this }; }
				return m;
			}
		}
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public float pixelsPerUnit { get; private set; }
		Sprite() { }
		/// <summary>
		/// rect and pivot are ignored, so a sprite keeps only its texture and pixelsPerUnit.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture, pixelsPerUnit = pixelsPerUnit };
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] points = { Vector3.zero, new Vector3(0f, 0f, 1f) };
		public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(value, 0)); }
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
		public int GetPositions(Vector3[] positions)
		{
			int n = Math.Min(positions.Length, points.Length);
			Array.Copy(points, positions, n);
			return n;
		}
		public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0f, 1f));
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Gradient colorGradient { get; set; } = new Gradient();
		public bool useWorldSpace { get; set; } = true;
	}

	public sealed class TrailRenderer : Renderer
	{
		public bool emitting { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public void Clear() { }
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		public static Color ambientSkyColor { get; set; }
		public static bool fog { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color fogColor { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
