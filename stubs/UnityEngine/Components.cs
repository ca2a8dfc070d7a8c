// Stand-in for Unity's built-in components and assets (renderers, camera, colliders, audio,
// animator, GUI, textures). They keep the values set on them and draw or play nothing; a sound
// played prints an [audio] line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
		public Material material
		{
			// Unity's getter gives this renderer its own copy of the material the first time it is
			// read. This stub hands back the shared one, so a change made through it reaches every
			// renderer that shares it.
			get { return m_Material; }
			set { m_Material = value; }
		}

		/// <summary>True when its bounds (its BoxCollider2D's box, else its position) meet the main camera's view.</summary>
		public bool isVisible
		{
			// Unity reports whether any camera, scene views included, renders it. This stub tests
			// only the main camera's view and never looks at the mesh or sprite bounds.
			get
			{
				Camera cam = Camera.main;
				if (!m_Enabled || !gameObject.activeInHierarchy || cam == null) return false;
				BoxCollider2D box = GetComponent<BoxCollider2D>();
				Vector3 p = transform.position;
				Rect bounds = box != null ? Engine.Box(box) : new Rect(p.x, p.y, 0.001f, 0.001f);
				return Engine.Overlap(bounds, cam.View());
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class MeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		[SerializeField] List<Vector3> m_Positions = new List<Vector3>();
		public int positionCount
		{
			get { return m_Positions.Count; }
			set { while (m_Positions.Count < value) m_Positions.Add(Vector3.zero); if (m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value); }
		}
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_Positions.Count) m_Positions[index] = position; }
		public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < m_Positions.Count; i++) m_Positions[i] = positions[i]; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			foreach (KeyValuePair<string, Color> kv in source.colors) colors[kv.Key] = kv.Value;
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		/// <summary>
		/// True only for colours set on this material. Unity answers from the shader, so a shader
		/// property that was never set reads false here.
		/// </summary>
		public bool HasProperty(string name) { return colors.ContainsKey(name); }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.black; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
		/// <summary>
		/// Does nothing, where Unity copies pixels from the active render target, so EncodeToPNG
		/// always yields a black image.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A blank image of this size as PNG bytes (every pixel black).</summary>
		public byte[] EncodeToPNG()
		{
			byte[] raw = new byte[(width * 3 + 1) * height];
			System.IO.MemoryStream z = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width); BigEndian(header, 4, height);
			header[8] = 8; header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4]; BigEndian(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			uint crc = 0xffffffff;
			foreach (byte x in body)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4]; BigEndian(c, 0, (int)~crc);
			s.Write(c, 0, 4);
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField] float m_Size = 5;
		public static Camera main { get { return Engine.MainCamera(); } }
		public float orthographicSize { get { return m_Size; } set { m_Size = value; } }
		public bool orthographic { get { return true; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public float nearClipPlane { get { return 0.3f; } }
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2 * m_Size * aspect, c.y + (position.y / Screen.height - 0.5f) * 2 * m_Size, c.z + position.z);
		}
		internal Rect View()
		{
			Vector3 c = transform.position;
			float h = m_Size, w = m_Size * aspect;
			return new Rect(c.x - w, c.y - h, 2 * w, 2 * h);
		}
	}

	public class Collider2D : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_Size = new Vector2(1, 1);
		[SerializeField] Vector2 m_Offset;
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
	}

	public sealed class Rigidbody2D : Component { }

	public class Collision2D
	{
		public Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1, m_Pitch = 1;
		[SerializeField] bool m_Loop;
		[SerializeField] Audio.AudioMixerGroup m_Output;
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = value; } }
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool isPlaying { get; private set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get { return m_Output; } set { m_Output = value; } }
		/// <summary>The last clip started on this source, for tests.</summary>
		public AudioClip LastPlayed { get; private set; }
		public void PlayOneShot(AudioClip clip) { LastPlayed = clip; Console.WriteLine("[audio] " + (clip != null ? clip.name : "(none)")); }
		/// <summary>
		/// isPlaying stays true until Stop. In Unity it turns false when a clip that does not loop
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; LastPlayed = m_Clip; Console.WriteLine("[audio] " + (m_Clip != null ? m_Clip.name : "(none)") + (m_Loop ? " (loop)" : "")); }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		/// <summary>The state machine behaviours of its default state: entered when the animator starts running, exited when it stops.</summary>
		public readonly List<StateMachineBehaviour> StateBehaviours = new List<StateMachineBehaviour>();
		bool running;
		internal void Run(bool on)
		{
			if (on == running) return;
			running = on;
			foreach (StateMachineBehaviour b in StateBehaviours.ToArray())
			{
				try
				{
					if (on) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
					else b.OnStateExit(this, new AnimatorStateInfo(), 0);
				}
				catch (Exception e) { Engine.LogException(e); }
			}
		}

		/// <summary>The triggers set on it, in order, for tests and the screen.</summary>
		public readonly List<string> Triggers = new List<string>();
		public readonly Dictionary<string, int> Integers = new Dictionary<string, int>();
		static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
		/// <summary>
		/// Triggers are only recorded. Nothing consumes or resets them as Unity's transitions do,
		/// and only Rebind clears the list.
		/// </summary>
		public void SetTrigger(string name) { Triggers.Add(name); }
		public void SetTrigger(int id) { Triggers.Add(hashes.TryGetValue(id, out string n) ? n : id.ToString()); }
		public void SetInteger(string name, int value) { Integers[name] = value; }
		public void Rebind() { Triggers.Clear(); }
		/// <summary>
		/// Uses the .NET string hash, not Unity's, so the ids differ from Unity's and can change
		/// between runs. SetTrigger(int) maps them back only for names hashed through here.
		/// </summary>
		public static int StringToHash(string name) { int h = name.GetHashCode(); hashes[h] = name; return h; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>Linear between keys, held flat outside them.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
				}
			return keys[keys.Length - 1].value;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public enum TextAnchor { UpperLeft }
	public enum FontStyle { Normal, Bold }

	public class GUIStyleState { public Color textColor { get; set; } }

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public GUIStyleState normal { get; } = new GUIStyleState();
	}

	public class GUI
	{
		/// <summary>The last label drawn, for the screen.</summary>
		public static string LastLabel { get; private set; }
		public static void Label(Rect position, string text, GUIStyle style) { LastLabel = text; }
	}

	/// <summary>Android's Java bridge: prints the static call a device would make.</summary>
	public class AndroidJavaClass : IDisposable
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		/// <summary>
		/// Prints and records the call and runs no Java, unlike Unity, which calls the static
		/// method on an Android device.
		/// </summary>
		public void CallStatic(string methodName, params object[] args)
		{
			List<string> shown = new List<string>();
			foreach (object a in args) shown.Add(a is byte[] b ? b.Length + " bytes" : "" + a);
			Console.WriteLine("[android] " + className + "." + methodName + "(" + string.Join(", ", shown) + ")");
			Calls.Add(methodName);
			LastArgs = args;
		}
		public static readonly List<string> Calls = new List<string>();
		public static object[] LastArgs { get; private set; }
		public void Dispose() { }
	}
}
