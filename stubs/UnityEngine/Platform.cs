// Stand-in for Unity's platform services: Input, Application, Screen, SystemInfo, PlayerPrefs (kept in a file) and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow,
		LeftShift, RightShift, LeftControl, RightControl,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
	}

	public enum SystemLanguage { English, French, German, Italian, Spanish, Portuguese, Romanian, Russian, Chinese, Japanese, Unknown }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum NPOTSupport { None, Restricted, Full }

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Input
	{
		/// <summary>The virtual buttons and their keys, as the project's input settings would map them.</summary>
		public static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>
		{
			{ "Jump", KeyCode.Space }, { "Up", KeyCode.UpArrow }, { "Nitro", KeyCode.N }, { "Clutch", KeyCode.C }
		};
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
		internal static bool mouseHeld, previousMouseHeld;
		internal static Vector3 previousMouse, mouseDelta;

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && previous.Contains(key); }
		public static bool GetButtonDown(string name) { return GetKeyDown(buttons[name]); }
		public static bool GetButtonUp(string name) { return GetKeyUp(buttons[name]); }
		/// <summary>
		/// Only the left button (0) is tracked here. Unity also reports buttons 1 and 2, which
		/// always give false in this stub.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !previousMouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && previousMouseHeld; }

		/// <summary>"Mouse X" and "Mouse Y" are the mouse's movement this frame, at Unity's default sensitivity of 0.1.</summary>
		public static float GetAxis(string name)
		{
			if (name == "Mouse X") return mouseDelta.x * 0.1f;
			if (name == "Mouse Y") return mouseDelta.y * 0.1f;
			// Any other axis gives 0 here. Unity gives Horizontal and Vertical from the keys and
			// rejects a name that is not set up.
			return 0;
		}

		internal static void EndFrame()
		{
			previous.Clear();
			previous.UnionWith(held);
			previousMouseHeld = mouseHeld;
			previousMouse = mousePosition;
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void Quit() { Engine.QuitRequested = true; }
		public static void ExternalEval(string script) { Engine.RaiseExternalEval(script); }
		/// <summary>The address of the page the game runs in; the player runs it outside a page.</summary>
		public static string absoluteURL { get { return ""; } }
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "en": case "iv": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "es": return SystemLanguage.Spanish;
					case "pt": return SystemLanguage.Portuguese;
					case "ro": return SystemLanguage.Romanian;
					case "ru": return SystemLanguage.Russian;
					case "zh": return SystemLanguage.Chinese;
					case "ja": return SystemLanguage.Japanese;
					default: return SystemLanguage.Unknown;
				}
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720 unless the engine sets it. Unity reports the real
		/// window's size.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static int sleepTimeout { get; set; }
	}

	/// <summary>This machine's figures where .NET has them; plain values for the graphics ones.</summary>
	public static class SystemInfo
	{
		/// <summary>
		/// These device and graphics figures are fixed values. Unity reports those of the real
		/// device.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string graphicsDeviceName { get { return "Generic Graphics"; } }
		public static string graphicsDeviceVendor { get { return "Generic"; } }
		public static string graphicsDeviceVersion { get { return "OpenGL 3.3"; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int maxTextureSize { get { return 4096; } }
		public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
		public static bool supportsShadows { get { return true; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	/// <summary>Kept in one file (one "type key value" line each), written on every change.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Open(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				if (parts[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else values[key] = text;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char n = s[++i];
				b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return b.ToString();
		}

		/// <summary>
		/// Unity keeps changes in memory until Save is called or the player quits, instead of
		/// writing on each set.
		/// </summary>
		static void Set(string key, object value)
		{
			values[key] = value;
			Save();
		}

		public static void Save()
		{
			if (file == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				b.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(file, b.ToString(), new UTF8Encoding(false));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	/// <summary>Assets come from the loaders that the player sets (placeholder art and prefabs), once per path and type.</summary>
	public static class Resources
	{
		public static Func<string, Type, Object> Loader;
		public static Func<string, Type, Object[]> AllLoader;
		internal static readonly Dictionary<string, object> cache = new Dictionary<string, object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			object found;
			if (!cache.TryGetValue(key, out found)) cache[key] = found = Loader?.Invoke(path, type);
			return (Object)found;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string key = "all " + typeof(T).Name + ":" + path;
			object found;
			if (!cache.TryGetValue(key, out found)) cache[key] = found = AllLoader?.Invoke(path, typeof(T)) ?? new Object[0];
			return Array.ConvertAll((Object[])found, o => (T)o);
		}
	}
}
