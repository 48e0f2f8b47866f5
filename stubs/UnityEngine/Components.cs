// Stand-in for Unity's plain components and assets (no rendering, physics or sound; they keep their state):
// Camera, Renderer, MeshRenderer, LineRenderer, Material, Shader, Texture, Texture2D, TextAsset, Mesh, MeshFilter,
// AudioClip, AudioSource, Light, ParticleSystem, Collider, BoxCollider, Rigidbody, Collision.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float farClipPlane { get; set; } = 1000f;
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public bool useOcclusionCulling { get; set; } = true;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>Plain perspective projection into this camera's pixel rect; z is the depth in front of it.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			float aspect = h > 0f ? w / h : 1f;
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Math.Abs(p.z) > 1E-06f ? p.z : 1E-06f;
			float nx = p.x / (z * tan * aspect);
			float ny = p.y / (z * tan);
			return new Vector3(rect.x * Screen.width + (nx + 1f) * 0.5f * w, rect.y * Screen.height + (ny + 1f) * 0.5f * h, p.z);
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		[NonSerialized] bool m_Instanced;

		public bool enabled { get; set; } = true;

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); m_Instanced = false; }
		}

		/// <summary>This renderer's own copies of its materials (made on first use, as Unity does); a blank one if it has none.</summary>
		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					if (m_Materials.Length == 0) m_Materials = new Material[] { new Material() };
					for (int i = 0; i < m_Materials.Length; i++)
						if (m_Materials[i] != null)
						{
							Material copy = (Material)m_Materials[i].CloneAsset();
							copy.m_Name = m_Materials[i].m_Name + " (Instance)";
							m_Materials[i] = copy;
						}
					m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
		}

		public Material material
		{
			get { return materials[0]; }
			set { m_Materials = new Material[] { value }; m_Instanced = true; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }

		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		internal Material() { m_Name = "Default-Material"; }

		public Texture mainTexture
		{
			get { object t; return m_Props.TryGetValue("_MainTex", out t) ? (Texture)t : null; }
			set { m_Props["_MainTex"] = value; }
		}

		/// <summary>
		/// This is fixed at 1 whatever the material, while Unity counts the passes of the
		/// material's shader.
		/// </summary>
		public int passCount { get { return 1; } }

		public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
		public void SetTexture(string propertyName, Texture texture) { m_Props[propertyName] = texture; }
		public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Props[propertyName + "_ST_Offset"] = offset; }

		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.m_Props = new Dictionary<string, object>(m_Props);
			return copy;
		}
	}

	public sealed class Shader : Object
	{
		public static void WarmupAllShaders() { }
	}

	public class Texture : Object
	{
		internal int m_Width = 2, m_Height = 2;

		internal Texture() { }

		public virtual int width { get { return m_Width; } }
		public virtual int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D() { }

		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

		/// <summary>
		/// format and mipmap are ignored; only the size is kept.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Nothing is drawn without a renderer, so the texture keeps its blank pixels.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>A valid PNG of the texture's size with blank (black, opaque) pixels: no pixels are kept here.</summary>
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(m_Width, 1), h = Math.Max(m_Height, 1);
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + w * 3];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBigEndian(ihdr, 0, w);
			PutBigEndian(ihdr, 4, h);
			ihdr[8] = 8;
			ihdr[9] = 2;
			PngChunk(png, "IHDR", ihdr);
			PngChunk(png, "IDAT", raw.ToArray());
			PngChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutBigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void PngChunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutBigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			PutBigEndian(tail, 0, (int)~crc);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			s.Write(tail, 0, 4);
		}

		/// <summary>Takes the size from PNG or JPEG data (no pixels are decoded); false for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				m_Width = BigEndian(data, 16);
				m_Height = BigEndian(data, 20);
				return true;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						m_Height = (data[i + 5] << 8) | data[i + 6];
						m_Width = (data[i + 7] << 8) | data[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}

		static int BigEndian(byte[] d, int at) { return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3]; }
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];

		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public byte[] bytes { get { return m_Bytes; } }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(m_Bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
	}

	/// <summary>A blank mesh: no vertices.</summary>
	public sealed class Mesh : Object
	{
		public int vertexCount { get { return 0; } }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	/// <summary>A silent clip: no samples, length 0.</summary>
	public sealed class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	/// <summary>Silent: keeps play state; a clip plays for its length (a silent clip ends at once) unless it loops.</summary>
	public sealed class AudioSource : Behaviour
	{
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_Start;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;

		public bool isPlaying
		{
			get { return m_Playing && (loop && clip != null || Time.time - m_Start < (clip != null ? clip.length : 0f)); }
		}

		public void Play() { m_Playing = true; m_Start = Time.time; }

		public void Stop() { m_Playing = false; }

		public void Pause() { m_Playing = false; }
	}

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public sealed class ParticleSystem : Component
	{
		[NonSerialized] bool m_Playing;

		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		/// <summary>
		/// Only Stop clears this, so a system with loop false still counts as playing after its
		/// duration, unlike Unity, where it ends on its own.
		/// </summary>
		public bool isPlaying { get { return m_Playing; } }

		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		/// <summary>
		/// No particles exist here, so count is ignored and nothing is emitted, where Unity emits
		/// that many particles at once.
		/// </summary>
		public void Emit(int count) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>The world-aligned box around this collider: its centre and half extents.</summary>
		internal void WorldBox(out float[] worldCenter, out float[] halfExtents)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(center), half = Vector3.Scale(size, t.lossyScale) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 x = r * new Vector3(half.x, 0f, 0f), y = r * new Vector3(0f, half.y, 0f), z = r * new Vector3(0f, 0f, half.z);
			worldCenter = new float[] { c.x, c.y, c.z };
			halfExtents = new float[] { Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z) };
		}
	}

	public sealed class Rigidbody : Component
	{
		/// <summary>Sweeps the enabled box colliders of this object, as world-aligned boxes, along direction for distance
		/// against every other enabled collider of an active object; colliders it already overlaps are not reported.</summary>
		public RaycastHit[] SweepTestAll(Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			float[] d = { dir.x, dir.y, dir.z };
			List<BoxCollider> others = new List<BoxCollider>();
			// Only BoxColliders are gathered as targets, so a collider of any other type is never
			// hit, whereas Unity sweeps against every collider.
			foreach (GameObject go in Player.AllSceneObjects())
				if (go != m_GameObject && go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is BoxCollider && ((BoxCollider)c).enabled) others.Add((BoxCollider)c);
			foreach (Component own in m_GameObject.m_Components)
			{
				BoxCollider box = own as BoxCollider;
				if (box == null || !box.enabled) continue;
				float[] a, ea;
				box.WorldBox(out a, out ea);
				foreach (BoxCollider other in others)
				{
					float[] b, eb;
					other.WorldBox(out b, out eb);
					// the slabs of the other box grown by this one: where the centre's path enters them all
					float enter = 0f, leave = distance;
					int axis = -1;
					bool inside = true;
					for (int i = 0; i < 3 && enter < leave; i++)
					{
						float gap = b[i] - a[i], reach = ea[i] + eb[i];
						bool within = Math.Abs(gap) < reach;
						inside &= within;
						if (Math.Abs(d[i]) < 1e-6f)
						{
							if (!within) leave = -1f;
							continue;
						}
						float t1 = (gap - reach) / d[i], t2 = (gap + reach) / d[i];
						if (Math.Min(t1, t2) >= enter) { enter = Math.Min(t1, t2); axis = i; }
						leave = Math.Min(leave, Math.Max(t1, t2));
					}
					if (inside || axis < 0 || enter >= leave) continue;
					float[] n = new float[3], p = new float[3];
					n[axis] = d[axis] > 0f ? -1f : 1f;
					for (int i = 0; i < 3; i++) p[i] = Math.Min(Math.Max(a[i] + d[i] * enter, b[i] - eb[i]), b[i] + eb[i]);
					RaycastHit hit = new RaycastHit();
					hit.collider = other;
					hit.point = new Vector3(p[0], p[1], p[2]);
					hit.normal = new Vector3(n[0], n[1], n[2]);
					hit.distance = enter;
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}
}
