// Stand-in for Unity's built-in components and assets: renderers, materials, textures, sprites, text, GUI,
// camera, light, audio and physics. They keep their state; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader here, made on first use; Unity's Shader.Find returns null
			// for a name it cannot find.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect and pivot are ignored here, while Unity uses the rect to cut the sprite out of
		/// the texture.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetFloat(string property, float value) { floats[property] = value; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		bool instanced;
		Vector3 size = Vector3.one;

		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
		}
		public Material[] materials
		{
			get { Instance(); return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = true; }
		}
		public Material material
		{
			get { Instance(); return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = true; }
		}
		void Instance()
		{
			if (instanced) return;
			instanced = true;
			for (int i = 0; i < shared.Length; i++)
				if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
		}

		/// <summary>The world box of the mesh: its size (scene data) scaled with the object.</summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
			set { size = value.size; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.gray;
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIStyleState { public Color textColor; }

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Immediate-mode GUI: what is drawn in OnGUI is kept as text for the frame.</summary>
	public static class GUI
	{
		public static void Box(Rect position, string text, GUIStyle style) { Label(position, text, style); }
		public static void Label(Rect position, string text, GUIStyle style) { if (!string.IsNullOrWhiteSpace(text)) Engine.guiTexts.Add(text); }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static Material skybox;
	}

	public class Light : Behaviour { }

	/// <summary>Looks down its local z axis; ScreenToWorldPoint and WorldToScreenPoint are each other's inverse.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;

		float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360); }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z), w = h * Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z), w = h * Screen.width / Screen.height;
			if (h == 0) return new Vector3(0, 0, local.z);
			return new Vector3((local.x / w + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; private set; }
	}

	public class AudioListener : Behaviour { }

	/// <summary>Plays for the clip's length in real time (forever when looping); the last clip and one-shot are kept.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool mute, loop, playOnAwake = true;
		bool playing;
		float startedAt;

		public bool isPlaying
		{
			get { return playing && clip != null && enabled && (loop || Time.realtimeSinceStartup - startedAt < clip.length / Math.Max(Math.Abs(pitch), 0.01f)); }
		}
		public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
		public void Stop() { playing = false; }
		/// <summary>
		/// The body is empty, so nothing records the one-shot; Unity plays the clip once without
		/// replacing the source's own clip.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { }

		internal override void OnActivated() { if (playOnAwake && clip != null && !playing) Play(); }
		internal override void OnEnabledChanged(bool enabled) { if (enabled) OnActivated(); else playing = false; }
	}

	/// <summary>Moved each fixed step by its velocity; forces change the velocity by their mass.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag;
		public bool isKinematic;
		Vector3 force;

		public void AddForce(Vector3 f) { force = force + f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 f) { AddForce(transform.rotation * f); }

		internal void Simulate(float dt)
		{
			if (isKinematic) { force = Vector3.zero; return; }
			// No gravity acts here, unlike Unity, where a Rigidbody's useGravity is on by default
			// and it falls.
			velocity = (velocity + force * (dt / mass)) * Math.Max(0, 1 - drag * dt);
			force = Vector3.zero;
			transform.position = transform.position + velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset, size = new Vector2(1, 1);
	}

	public static class Physics2D
	{
		/// <summary>The first enabled 2D box on an active object of the mask's layers that holds the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
		{
			foreach (Component c in Engine.components.ToArray())
			{
				BoxCollider2D box = c as BoxCollider2D;
				// The default mask of -1 takes every layer, while Unity's default of
				// DefaultRaycastLayers leaves out the Ignore Raycast layer.
				if (box == null || !box.enabled || !box.gameObject.activeInHierarchy || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 center = box.transform.TransformPoint(box.offset), scale = box.transform.lossyScale;
				// Only the centre follows the transform's rotation; the box itself is tested as if
				// unrotated, while Unity's OverlapPoint turns it with the collider's rotation.
				if (Math.Abs(point.x - center.x) <= Math.Abs(box.size.x * scale.x) / 2 && Math.Abs(point.y - center.y) <= Math.Abs(box.size.y * scale.y) / 2)
					return box;
			}
			return null;
		}
	}
}
