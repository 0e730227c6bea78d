// Stand-in for the Unity player loop: the frame driver that the player calls (run a frame, set the screen,
// register scene builders, press keys), with life-cycle messages, SendMessage, coroutines, Invoke,
// Destroy, Instantiate and scene loading done as Unity does them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f, FixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<string> guiTexts = new List<string>();
		static readonly List<Component> deferred = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int deferActivation, buildingAsset, frameCount;
		internal static string pendingScene;
		static float fixedAccumulator;
		static bool endOfFramePhase;

		/// <summary>The scene loaded last, the texts OnGUI drew this frame, and what the game asked of its host.</summary>
		public static string Scene { get; private set; }
		public static IList<string> GuiTexts { get { return guiTexts.AsReadOnly(); } }
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
		public static bool QuitRequested { get; internal set; }
		public static TextWriter LogWriter = Console.Error;
		public static event Action<string> SceneLoaded, SceneMissing, ExternalEvaluated, Logged;

		internal class Invocation { public MonoBehaviour owner; public string methodName; public float at, repeat; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetKey(KeyCode key, bool down) { if (down) Input.held.Add(key); else Input.held.Remove(key); }
		public static void SetMouse(Vector3 position, bool down) { Input.mousePosition = position; Input.mouseHeld = down; }
		public static void SetPrefsFile(string path) { PlayerPrefs.Open(path); }
		public static void SetSeed(int seed) { Random.seed = seed; }
		public static void LoadScene(string name) { Application.LoadLevel(name); }
		public static void ApplicationPause(bool paused) { ForEach("OnApplicationPause", paused); }

		/// <summary>Builds an asset (a prefab): its objects are kept out of the scene and only copies of it run.</summary>
		public static GameObject Asset(Func<GameObject> build)
		{
			buildingAsset++;
			try { return build(); } finally { buildingAsset--; }
		}

		/// <summary>Forgets every object, scene builder, timer and asset, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); components.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear();
			deferred.Clear(); scenes.Clear(); guiTexts.Clear(); Input.held.Clear(); Input.previous.Clear();
			Resources.cache.Clear();
			pendingScene = Scene = null;
			deferActivation = buildingAsset = frameCount = 0;
			fixedAccumulator = 0;
			QuitRequested = false;
			Time.time = Time.realtimeSinceStartup = 0; Time.timeScale = 1;
			SceneLoaded = SceneMissing = ExternalEvaluated = Logged = null;
		}

		/// <summary>Runs one frame of 1/60 s: starts, fixed steps, Update, coroutines, animation, LateUpdate, OnGUI, end of frame.</summary>
		public static void Step()
		{
			frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.realtimeSinceStartup += FrameTime;
			float delta = FrameTime * Time.timeScale;
			Time.deltaTime = delta;
			Time.time += delta;
			Input.mouseDelta = Input.mousePosition - Input.previousMouse;
			RunStarts();
			fixedAccumulator += delta;
			while (fixedAccumulator >= FixedStep)
			{
				fixedAccumulator -= FixedStep;
				// Time.time keeps the frame's value during FixedUpdate here, while Unity returns
				// Time.fixedTime there.
				Time.deltaTime = FixedStep;
				ForEach("FixedUpdate", null);
				foreach (Component c in components.ToArray()) if (c is Rigidbody r && r.gameObject.activeInHierarchy) r.Simulate(FixedStep);
			}
			Time.deltaTime = delta;
			RunStarts();
			ForEach("Update", null);
			RunInvokes();
			RunCoroutines();
			foreach (Component c in components.ToArray())
				if (c is Behaviour b && b is IAnimated a && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) a.Advance(delta);
			ForEach("LateUpdate", null);
			guiTexts.Clear();
			// OnGUI runs once a frame here; Unity calls it at least twice, for the layout and
			// repaint events, and again for each input event.
			ForEach("OnGUI", null);
			endOfFramePhase = true;
			RunCoroutines();
			endOfFramePhase = false;
			foreach (Object o in pendingDestroy.ToArray())
				if (o.destroyAt <= Time.time) { pendingDestroy.Remove(o); DestroyNow(o); }
			if (pendingScene != null) LoadPendingScene();
			Input.EndFrame();
		}

		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			Action build;
			if (!scenes.TryGetValue(name, out build)) { SceneMissing?.Invoke(name); return; }
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isAsset && !go.keptOnLoad && go.transform.parent == null) DestroyNow(go);
			Scene = name;
			deferActivation++;
			try { build(); } finally { deferActivation--; }
			foreach (Component c in deferred.ToArray())
				if (!c.destroyed && c.gameObject.activeInHierarchy) ActivateComponent(c);
			deferred.Clear();
			// Components get no OnLevelWasLoaded message here, which Unity sends once a level has
			// loaded.
			SceneLoaded?.Invoke(name);
		}

		internal static void Register(Component c)
		{
			components.Add(c);
			if (deferActivation > 0) deferred.Add(c);
		}

		internal static void Walk(Transform t, Action<Transform> visit)
		{
			visit(t);
			foreach (Transform child in t.children.ToArray()) Walk(child, visit);
		}

		internal static void ActivateComponent(Component c)
		{
			if (c.activated || c.destroyed || c.gameObject.destroyed) return;
			c.activated = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (!mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake", null, false);
					if (mb.destroyed || mb.gameObject.destroyed || !mb.gameObject.activeInHierarchy) return;
				}
				if (mb.enabled) Call(mb, "OnEnable", null, false);
			}
			else if (!(c is Behaviour) || ((Behaviour)c).enabled) c.OnActivated();
		}

		/// <summary>Awake and OnEnable for every component of a hierarchy that has just become active.</summary>
		internal static void Activate(GameObject go)
		{
			if (deferActivation > 0) return;
			Visit(go.transform, true, t => { foreach (Component c in t.gameObject.components.ToArray()) ActivateComponent(c); });
		}

		/// <summary>OnDisable for a hierarchy that has just become inactive; its coroutines stop.</summary>
		internal static void Deactivate(GameObject go)
		{
			Visit(go.transform, true, t =>
			{
				foreach (Component c in t.gameObject.components.ToArray())
				{
					if (!c.activated) continue;
					c.activated = false;
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null, false);
						coroutines.RemoveAll(r => r.owner == mb);
					}
					else c.OnEnabledChanged(false);
				}
			});
		}

		static void Visit(Transform t, bool root, Action<Transform> visit)
		{
			if (!root && !t.gameObject.selfActive) return;
			visit(t);
			foreach (Transform child in t.children.ToArray()) Visit(child, false, visit);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				Walk(go.transform, t =>
				{
					foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				});
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && comp.activated && mb.awoken && mb.enabled) Call(mb, "OnDisable", null, false);
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) Call(mb, "OnDestroy", null, false);
			c.destroyed = true;
			components.Remove(c);
			coroutines.RemoveAll(r => r.owner == c);
			invokes.RemoveAll(i => i.owner == c);
		}

		#region messages
		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethod) continue;
					if (found == null || (m.GetParameters().Length == 1) == withArgument) found = m;
				}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name, public or private; a method that returns IEnumerator runs as a coroutine.</summary>
		internal static bool Call(Component c, string name, object value, bool withArgument)
		{
			MethodInfo m = FindMethod(c.GetType(), name, withArgument && value != null);
			if (m == null) return false;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type p = ps[0].ParameterType;
				if (value == null) value = p.IsValueType ? Activator.CreateInstance(p) : null;
				else if (!p.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(p)) value = Convert.ChangeType(value, p);
				args = new object[] { value };
			}
			try
			{
				IEnumerator routine = m.Invoke(c, args) as IEnumerator;
				if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine, null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		static void ForEach(string message, object value)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				Call(mb, message, value, value != null);
			}
		}

		static void RunStarts()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.started || !mb.awoken || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				Call(mb, "Start", null, false);
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (!Call(i.owner, i.methodName, null, false)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
			}
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.waitFor = null; c.readyTime = 0; c.endOfFrame = false;
			while (true)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.readyFrame = frameCount + 1;
				if (y is WaitForSeconds) c.readyTime = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) { c.endOfFrame = true; c.readyFrame = endOfFramePhase ? frameCount + 1 : frameCount; }
				else if (y is Coroutine) c.waitFor = (Coroutine)y;
				return;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !coroutines.Contains(c)) continue;
				if (c.owner.destroyed) { coroutines.Remove(c); continue; }
				bool ready = endOfFramePhase
					? c.endOfFrame && frameCount >= c.readyFrame
					: !c.endOfFrame && frameCount >= c.readyFrame && Time.time >= c.readyTime && (c.waitFor == null || c.waitFor.done);
				if (ready) Advance(c);
			}
		}
		#endregion

		#region instantiate
		internal static Object Clone(Object original)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			// Any asset but a Material comes back as the same object here, while Unity's
			// Instantiate makes a new copy of it.
			if (go == null) return original is Material ? new Material((Material)original) : original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyObjects(go.transform, map);
			copy.name = go.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			copy.SetActive(go.selfActive);
			return (Object)map[original];
		}

		static GameObject CopyObjects(Transform source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.selfActive = false;
			copy.layer = source.gameObject.layer;
			copy.tag = source.gameObject.tag;
			map[source.gameObject] = copy;
			map[source] = copy.transform;
			foreach (Component c in source.gameObject.components)
				if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.children)
			{
				GameObject childCopy = CopyObjects(child, map);
				childCopy.transform.SetParent(copy.transform);
				childCopy.selfActive = child.gameObject.selfActive;
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				// Every field of engine and Plugins types is copied, private ones too; Unity's
				// Instantiate copies only serialized fields of script types such as the NGUI or
				// iTween components, so their private state would start fresh in a Unity copy.
				bool engineType = t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName().Name == "Plugins";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
				}
			}
		}

		/// <summary>References into the copied hierarchy point into the copy; arrays, lists and serializable classes are copied.</summary>
		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Type t = value.GetType();
			if (value is Object || value is string || t.IsValueType || value is Delegate || depth > 4) return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (t.IsSerializable && !(value is ICollection))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			// Other references, such as a Dictionary or a delegate, end up shared by original and
			// copy; Unity does not serialize them, so its clone keeps the value of its own field
			// initializer.
			return value;
		}
		#endregion

		internal static void Log(string kind, object message)
		{
			string text = (kind.Length > 0 ? kind + ": " : "") + message;
			LogWriter?.WriteLine(text);
			Logged?.Invoke(text);
		}

		internal static void RaiseExternalEval(string script) { ExternalEvaluated?.Invoke(script); }
	}

	/// <summary>Engine components that move with time: Animation and Animator.</summary>
	internal interface IAnimated { void Advance(float deltaTime); }

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Coroutine waitFor;
		internal int readyFrame;
		internal float readyTime;
		internal bool endOfFrame, done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("", message); }
		public static void LogWarning(object message) { Engine.Log("Warning", message); }
		public static void LogError(object message) { Engine.Log("Error", message); }
		public static void LogException(Exception e) { Engine.Log("Exception", e); }
	}
}
