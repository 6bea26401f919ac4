// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, textures, meshes, GUIText, Animation, audio and particles (they hold values; nothing is drawn or heard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// ---- renderers ----

	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private Material[] m_Materials = new Material[0];
		[NonSerialized] private bool[] m_Owned;
		public bool castShadows = true;
		public bool receiveShadows = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// This is only enabled and active here, with no camera test; in Unity, isVisible is true
		/// only while some camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return m_Enabled && gameObject.active; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
				if (m_Owned != null && m_Owned.Length > 0) m_Owned[0] = false;
			}
		}
		/// <summary>Like Unity, a copy of the array: assign it back to change the renderer.</summary>
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_Owned = null; }
		}
		/// <summary>Like Unity, the first read makes this renderer its own copy of the shared material.</summary>
		public Material material { get { return Own(0); } set { sharedMaterial = value; } }
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++) Own(i);
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			if (i >= m_Materials.Length || m_Materials[i] == null) return null;
			if (m_Owned == null || m_Owned.Length != m_Materials.Length) Array.Resize(ref m_Owned, m_Materials.Length);
			if (!m_Owned[i])
			{
				Material copy = new Material(m_Materials[i]);
				copy.name = m_Materials[i].name + " (Instance)";
				m_Materials[i] = copy;
				m_Owned[i] = true;
			}
			return m_Materials[i];
		}

		internal virtual Mesh BoundsMesh()
		{
			MeshFilter mf = GetComponent<MeshFilter>();
			return mf != null ? mf.sharedMesh : null;
		}

		/// <summary>World box around the mesh's bounds (the object's MeshFilter, or a skinned renderer's mesh); a zero-size box at the position without a mesh.</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Mesh mesh = BoundsMesh();
				if (mesh == null) return new Bounds(t.position, Vector3.zero);
				Vector3 min = mesh.bounds.min, max = mesh.bounds.max;
				Bounds b = new Bounds(t.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public enum SkinQuality { Auto = 0, Bone1 = 1, Bones2 = 2, Bones4 = 4 }

	public class SkinnedMeshRenderer : Renderer
	{
		private Mesh m_SharedMesh;
		private Transform[] m_Bones = new Transform[0];
		public SkinQuality quality;
		public bool updateWhenOffscreen;

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
		public Transform[] bones { get { return (Transform[])m_Bones.Clone(); } set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); } }
		internal override Mesh BoundsMesh() { return m_SharedMesh; }
	}

	// ---- materials, shaders, textures ----

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		Shader(string name) { this.name = name; }

		/// <summary>One shader object per name, as Unity returns the same shader for the same name.</summary>
		public static Shader Find(string name)
		{
			lock (s_Shaders)
			{
				Shader s;
				// Any name yields a shader here, made on first request; Unity's Shader.Find
				// returns null for a name that matches no shader.
				if (!s_Shaders.TryGetValue(name, out s)) s_Shaders[name] = s = new Shader(name);
				return s;
			}
		}
	}

	public class Material : Object
	{
		// A list of structs (not a dictionary) so that Instantiate's copy gets its own values.
		struct Prop { public string Key; public object Value; }

		private Shader m_Shader;
		private List<Prop> m_Props = new List<Prop>();

		public Material(Shader shader) { m_Shader = shader; }
		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			m_Props = new List<Prop>(source.m_Props);
			name = source.name;
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

		object Get(string key)
		{
			foreach (Prop p in m_Props) if (p.Key == key) return p.Value;
			return null;
		}
		void Set(string key, object value)
		{
			Prop prop = new Prop();
			prop.Key = key;
			prop.Value = value;
			for (int i = 0; i < m_Props.Count; i++)
				if (m_Props[i].Key == key) { m_Props[i] = prop; return; }
			m_Props.Add(prop);
		}

		/// <summary>
		/// This is true only once a colour or vector, float or texture has been set under that
		/// name; texture offset and scale alone don't count. Unity instead checks the properties
		/// the material's shader declares.
		/// </summary>
		public bool HasProperty(string propertyName) { return Get("v" + propertyName) != null || Get("f" + propertyName) != null || Get("t" + propertyName) != null; }

		/// <summary>A colour never set reads white, as a shader's _Color defaults to.</summary>
		public Color GetColor(string propertyName) { object v = Get("v" + propertyName); return v == null ? Color.white : (Color)(Vector4)v; }
		public void SetColor(string propertyName, Color color) { Set("v" + propertyName, (Vector4)color); }
		public Vector4 GetVector(string propertyName) { object v = Get("v" + propertyName); return v == null ? Vector4.zero : (Vector4)v; }
		public void SetVector(string propertyName, Vector4 vector) { Set("v" + propertyName, vector); }
		public float GetFloat(string propertyName) { object v = Get("f" + propertyName); return v == null ? 0f : (float)v; }
		public void SetFloat(string propertyName, float value) { Set("f" + propertyName, value); }
		public Texture GetTexture(string propertyName) { return Get("t" + propertyName) as Texture; }
		public void SetTexture(string propertyName, Texture texture) { Set("t" + propertyName, texture); }
		public Vector2 GetTextureOffset(string propertyName) { object v = Get("o" + propertyName); return v == null ? Vector2.zero : (Vector2)v; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { Set("o" + propertyName, offset); }
		public Vector2 GetTextureScale(string propertyName) { object v = Get("s" + propertyName); return v == null ? Vector2.one : (Vector2)v; }
		public void SetTextureScale(string propertyName, Vector2 scale) { Set("s" + propertyName, scale); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		private TextureFormat m_Format;
		private bool m_Mipmap;
		private Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width; m_Height = height; m_Format = format; m_Mipmap = mipmap;
		}

		public TextureFormat format { get { return m_Format; } }
		public int mipmapCount { get { return m_Mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(m_Width, m_Height)), 2)) : 1; } }

		Color[] Pixels
		{
			get
			{
				if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color[Math.Max(0, m_Width * m_Height)];
				return m_Pixels;
			}
		}
		/// <summary>Coordinates outside the texture are clamped.</summary>
		public Color GetPixel(int x, int y)
		{
			if (m_Width <= 0 || m_Height <= 0) return new Color(0f, 0f, 0f, 0f);
			return Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			Pixels[y * m_Width + x] = color;
		}
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); }
		/// <summary>
		/// This does nothing here, because SetPixel and SetPixels already change what GetPixel and
		/// GetPixels read; in Unity, Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}

	// ---- meshes ----

	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector2[] m_Uv = new Vector2[0];
		private Vector2[] m_Uv2 = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private Matrix4x4[] m_Bindposes = new Matrix4x4[0];
		private BoneWeight[] m_BoneWeights = new BoneWeight[0];
		private int[][] m_SubMeshes = { new int[0] };
		private Bounds m_Bounds;

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		// Like Unity, the getters return copies: change the array, then assign it back.
		public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
		public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_Uv); } set { m_Uv = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(m_Uv2); } set { m_Uv2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
		public Color32[] colors32
		{
			get { return Array.ConvertAll(m_Colors, c => (Color32)c); }
			set { m_Colors = value == null ? new Color[0] : Array.ConvertAll(value, c => (Color)c); }
		}
		public Matrix4x4[] bindposes { get { return Copy(m_Bindposes); } set { m_Bindposes = Copy(value); } }
		public BoneWeight[] boneWeights { get { return Copy(m_BoneWeights); } set { m_BoneWeights = Copy(value); } }
		public int vertexCount { get { return m_Vertices.Length; } }
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public int subMeshCount
		{
			get { return m_SubMeshes.Length; }
			set
			{
				int old = m_SubMeshes.Length;
				Array.Resize(ref m_SubMeshes, Math.Max(0, value));
				for (int i = old; i < m_SubMeshes.Length; i++) m_SubMeshes[i] = new int[0];
			}
		}
		/// <summary>All submeshes' triangles; setting makes one submesh. Like Unity, setting triangles recalculates the bounds.</summary>
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in m_SubMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set { m_SubMeshes = new int[][] { Copy(value) }; RecalculateBounds(); }
		}
		public int[] GetTriangles(int submesh) { return Copy(m_SubMeshes[submesh]); }
		public void SetTriangles(int[] triangles, int submesh) { m_SubMeshes[submesh] = Copy(triangles); RecalculateBounds(); }

		public void Clear()
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Uv = new Vector2[0]; m_Uv2 = new Vector2[0];
			m_Colors = new Color[0]; m_Bindposes = new Matrix4x4[0]; m_BoneWeights = new BoneWeight[0];
			m_SubMeshes = new int[][] { new int[0] };
			m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			foreach (Vector3 v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			m_Bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>Each vertex gets the normalized sum of the normals of the triangles that use it.</summary>
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			foreach (int[] s in m_SubMeshes)
				for (int i = 0; i + 2 < s.Length; i += 3)
				{
					Vector3 face = Vector3.Cross(m_Vertices[s[i + 1]] - m_Vertices[s[i]], m_Vertices[s[i + 2]] - m_Vertices[s[i]]);
					n[s[i]] += face; n[s[i + 1]] += face; n[s[i + 2]] += face;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}
	}

	public class MeshFilter : Component
	{
		private Mesh m_Mesh;
		[NonSerialized] private bool m_Instanced;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }
		/// <summary>Like Unity, the first read makes this filter its own copy of the shared mesh (a new mesh if there is none).</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_Instanced)
				{
					if (m_Mesh == null) m_Mesh = new Mesh();
					else
					{
						Mesh copy = (Mesh)Instantiate(m_Mesh);
						copy.name = m_Mesh.name + " Instance";
						m_Mesh = copy;
					}
					m_Instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}

	// ---- GUIText ----

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class GUIText : Behaviour
	{
		public string text = "";
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public int fontSize;
		public float lineSpacing = 1f;
		public float tabSize = 4f;
		private Material m_Material;

		/// <summary>The font's material, shared as in Unity; made on first read if none was set.</summary>
		public Material material
		{
			get
			{
				if (m_Material == null) { m_Material = new Material((Shader)null); m_Material.name = "Font Material"; }
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	// ---- Animation ----

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		/// <summary>Seconds; the host sets it (0: the clip plays until stopped).</summary>
		public float length;
		public WrapMode wrapMode;
		public float frameRate = 60f;
	}

	/// <summary>A clip's play state: its time runs with Time.time times speed while enabled; a non-looping clip with a length stops at its end.</summary>
	public sealed class AnimationState
	{
		internal Animation m_Owner;
		private readonly string m_Name;
		private readonly AnimationClip m_Clip;
		private bool m_Enabled;
		private float m_Time, m_Since, m_Speed = 1f;
		public float weight = 1f;
		public int layer;
		public WrapMode wrapMode;

		internal AnimationState(Animation owner, string name, AnimationClip clip)
		{
			m_Owner = owner; m_Name = name; m_Clip = clip;
			wrapMode = clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode;
		}

		public string name { get { return m_Name; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }

		float Raw { get { return m_Enabled ? m_Time + (Time.time - m_Since) * m_Speed : m_Time; } }
		void Refresh()
		{
			if (!m_Enabled || length <= 0f) return;
			if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever) return;
			if (Raw >= length) { m_Enabled = false; m_Time = 0f; }
		}

		public float time { get { Refresh(); return Raw; } set { m_Time = value; m_Since = Time.time; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float speed { get { return m_Speed; } set { m_Time = Raw; m_Since = Time.time; m_Speed = value; } }
		public bool enabled
		{
			get { Refresh(); return m_Enabled; }
			set { m_Time = Raw; m_Since = Time.time; m_Enabled = value; }
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		private List<AnimationClip> m_Clips = new List<AnimationClip>();
		private List<string> m_ClipNames = new List<string>();
		[NonSerialized] private Dictionary<string, AnimationState> m_States;

		void Awake() { if (playAutomatically && clip != null) Play(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			// A name that was already added keeps its first clip, because GetClip takes the first
			// match in m_ClipNames; Unity replaces the clip stored under that name.
			m_Clips.Add(clip);
			m_ClipNames.Add(newName);
			if (m_States != null) m_States.Remove(newName);
		}
		public AnimationClip GetClip(string name)
		{
			int i = m_ClipNames.IndexOf(name);
			if (i >= 0) return m_Clips[i];
			return clip != null && clip.name == name ? clip : null;
		}
		public int GetClipCount() { return m_Clips.Count; }

		/// <summary>The state of a clip by name; a name without a clip gets a state of length 0 (it plays until stopped).</summary>
		public AnimationState this[string name]
		{
			get
			{
				if (m_States == null) m_States = new Dictionary<string, AnimationState>();
				AnimationState s;
				if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState(this, name, GetClip(name));
				return s;
			}
		}

		public bool Play()
		{
			if (clip == null) return false;
			return Play(clip.name);
		}
		/// <summary>Plays the named clip from the start and stops the others.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState s in m_States.Values) if (s != state) s.enabled = false;
			state.time = 0f;
			state.enabled = true;
			// This returns true for any name, even one with no clip, which then gets a state of
			// length 0; Unity returns false when the animation can't be played.
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// fadeLength is ignored: the named state starts at once and the others stop at once,
		/// whereas Unity blends between them over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop()
		{
			if (m_States == null) return;
			foreach (AnimationState s in m_States.Values) { s.enabled = false; s.time = 0f; }
		}
		public void Stop(string name)
		{
			AnimationState s;
			if (m_States != null && m_States.TryGetValue(name, out s)) { s.enabled = false; s.time = 0f; }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s;
			return m_States != null && m_States.TryGetValue(name, out s) && s.enabled;
		}
		public bool isPlaying
		{
			get
			{
				if (m_States != null) foreach (AnimationState s in m_States.Values) if (s.enabled) return true;
				return false;
			}
		}
	}

	// ---- audio ----

	public class AudioClip : Object
	{
		/// <summary>Seconds; the host sets it (0: a source playing it plays until stopped).</summary>
		public float length;
		public int frequency = 44100;
		public int channels = 1;
		public int samples { get { return (int)(length * frequency); } }
	}

	/// <summary>Plays nothing: isPlaying is true from Play/PlayOneShot until Stop, or until the clip's length has run (in real time, at the pitch) unless looping.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool ignoreListenerVolume;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		[NonSerialized] private bool m_Playing;
		[NonSerialized] private float m_Start, m_PausedAt, m_OneShotEnd;

		void Awake() { if (playOnAwake && clip != null) Play(); }

		static float Now { get { return Time.realtimeSinceStartup; } }
		float Elapsed { get { return (Now - m_Start) * Mathf.Abs(pitch); } }
		float Length { get { return clip != null ? clip.length : 0f; } }

		bool MainPlaying
		{
			get
			{
				if (m_Playing && !loop && Length > 0f && Elapsed >= Length) m_Playing = false;
				return m_Playing;
			}
		}
		public bool isPlaying { get { return MainPlaying || Now < m_OneShotEnd; } }

		public float time
		{
			get
			{
				if (!MainPlaying) return m_PausedAt;
				return loop && Length > 0f ? Elapsed % Length : Elapsed;
			}
			set { m_PausedAt = value; m_Start = Now - value / Mathf.Max(Mathf.Abs(pitch), 1e-6f); }
		}

		public void Play()
		{
			m_Start = Now - m_PausedAt / Mathf.Max(Mathf.Abs(pitch), 1e-6f);
			m_PausedAt = 0f;
			m_Playing = true;
		}
		/// <summary>
		/// delay is ignored and playback starts at once; in Unity, the delay is a count of samples
		/// to wait before playing.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			float length = clip != null ? clip.length : 0f;
			// A null clip, or one with length 0, makes the end infinite, so isPlaying stays true
			// until Stop; volumeScale is ignored.
			float end = length > 0f ? Now + length / Mathf.Max(Mathf.Abs(pitch), 1e-6f) : float.PositiveInfinity;
			m_OneShotEnd = Mathf.Max(m_OneShotEnd, end);
		}
		public void Pause()
		{
			if (!MainPlaying) return;
			m_PausedAt = time;
			m_Playing = false;
		}
		public void Stop() { m_Playing = false; m_PausedAt = 0f; m_OneShotEnd = 0f; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	// ---- particles ----

	/// <summary>Holds its settings and play state; no particles are simulated (particleCount stays 0).</summary>
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float startLifetime = 5f;
		public float startRotation;
		public float startDelay;
		public float emissionRate = 10f;
		public float duration = 5f;
		public float playbackSpeed = 1f;
		public float gravityModifier;
		[NonSerialized] private bool m_Playing, m_Paused;

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused; } }
		public int particleCount { get { return 0; } }

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this }; }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.m_Playing = true; p.m_Paused = false; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) if (p.m_Playing) p.m_Paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { }
		/// <summary>
		/// This looks only at this system's own play flag, so children and pause are left out; in
		/// Unity, IsAlive also counts child systems and stays true while any particles are still
		/// alive.
		/// </summary>
		public bool IsAlive() { return m_Playing; }
		/// <summary>
		/// Emit adds no particles here, so particleCount stays 0; in Unity, Emit creates that many
		/// particles at once.
		/// </summary>
		public void Emit(int count) { }
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { }
	}
}
