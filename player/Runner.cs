/*
 * Drives the game headlessly from text commands. The constructor sets up the Engine, installs
 * assets, registers six scene builders, and subscribes to Engine and analytics events so that
 * scene loads, missing scenes, page scripts and analytics events are printed and logged exceptions
 * are counted. Start loads the title scene, and after that each Execute call turns one command
 * line into simulated taps, keys, drags, waits or a report. Every input path ends in Frames, which
 * steps the Engine and latches Quit once a quit is requested. From then on, Execute ignores
 * further lines and returns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Does the Unity player's part: registers the scenes, loads the first one, runs 60 frames a simulated
	/// second, turns commands into input and prints what the game shows and asks of its host.
	/// </summary>
	public class Runner
	{
		readonly TextWriter output;
		public bool Quit { get; private set; }
		/// <summary>
		/// Counts only log lines that begin with "Exception"; the Logged handler below increments
		/// it.
		/// </summary>
		public int Exceptions { get; private set; }

		/// <summary>
		/// A null seed leaves the Engine's seeding untouched. Start loads a scene by name, so every
		/// scene is registered here before it.
		/// </summary>
		public Runner(TextWriter output, string prefsFile, int? seed)
		{
			this.output = output;
			Engine.SetScreen(1280, 720);
			Engine.SetPrefsFile(prefsFile);
			if (seed.HasValue) Engine.SetSeed(seed.Value);
			Assets.Install();
			TitleScene.Register();
			DealerScene.Register();
			GarageScene.Register();
			MapScene.Register();
			RaceScene.Register();
			StoryScene.Register();
			Engine.SceneLoaded += name => output.WriteLine("scene " + name);
			Engine.SceneMissing += name => output.WriteLine("no scene named " + name + " yet");
			Engine.ExternalEvaluated += script => output.WriteLine("page " + script);
			Engine.Logged += text => { if (text.StartsWith("Exception")) Exceptions++; };
			GA_Design.Recorded += e => output.WriteLine("analytics " + e);
		}

		public void Start()
		{
			// One frame is stepped so the title scene has run its first frame before any command
			// arrives.
			Engine.LoadScene("TitleScreen-final");
			Frames(1);
		}

		/// <summary>Runs one command line; false once the game has quit.</summary>
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// A blank line, or any line after the game has quit, runs nothing and just reports
			// whether the game is still running.
			if (words.Length == 0 || Quit) return !Quit;
			// The rest of the line keeps its inner spaces, so "tap Play Button" looks for "Play
			// Button" rather than "Play".
			string rest = line.Trim().Substring(words[0].Length).Trim();
			switch (words[0].ToLowerInvariant())
			{
				case "tap": Tap(rest); break;
				case "press": Key(rest, true); break;
				case "release": Key(rest, false); break;
				case "drag": Drag(words); break;
				case "wait":
					float seconds;
					// Converts seconds to frames: "wait 1.5" steps 90 frames. A zero or negative
					// value steps none but still checks for a quit.
					if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Frames((int)Math.Round(seconds * 60));
					else output.WriteLine("wait takes a number of seconds, e.g. wait 1.5");
					break;
				case "show": Show(); break;
				// Frames(0) steps nothing but still checks Engine.QuitRequested, so a quit
				// registered by Application.Quit is reported at once.
				case "quit": Application.Quit(); Frames(0); break;
				default: output.WriteLine("unknown command " + words[0] + " (tap NAME, press KEY, release KEY, drag X1 Y1 X2 Y2, wait SECONDS, show, quit)"); break;
			}
			return !Quit;
		}

		void Frames(int count)
		{
			// Stops early when a quit is requested partway through. Quit is set only once, so
			// "quit" is printed a single time.
			for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step();
			if (Engine.QuitRequested && !Quit) { Quit = true; output.WriteLine("quit"); }
		}

		/// <summary>Active objects in the order of the scene, a parent before its children.</summary>
		static IEnumerable<GameObject> ActiveObjects()
		{
			List<GameObject> all = new List<GameObject>();
			// Starts only from active roots. Collect then walks depth-first in child-index order,
			// so a parent always precedes its children.
			foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy)) Collect(root.transform, all);
			return all;
		}

		static void Collect(Transform t, List<GameObject> all)
		{
			// An inactive object ends the walk for its whole subtree.
			if (!t.gameObject.activeInHierarchy) return;
			all.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), all);
		}

		/// <summary>
		/// Builds a slash-joined path from the root down, e.g. "UI Root/OptionsPanel/Close".
		/// </summary>
		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		/// <summary>The active object of that name (or ending in that path) that takes clicks: one whose collider is on first.</summary>
		static GameObject Find(string name)
		{
			// A name matches exactly or as the tail of a path, so "OptionsPanel/Close" picks one
			// of two objects both named Close.
			List<GameObject> found = ActiveObjects().Where(o => o.name == name || PathOf(o.transform).EndsWith("/" + name)).ToList();
			Func<GameObject, bool> colliderOn = o => o.GetComponents<Collider>().Any(c => c.enabled) || o.GetComponents<Collider2D>().Any(c => c.enabled);
			Func<GameObject, bool> noCollider = o => o.GetComponent<Collider>() == null && o.GetComponent<Collider2D>() == null;
			// Prefers an object with an enabled collider and falls back to one with no collider at
			// all. A match whose colliders are all disabled is never returned.
			return found.FirstOrDefault(colliderOn) ?? found.FirstOrDefault(noCollider);
		}

		/// <summary>NGUI's own fading: a widget shows with its alpha times that of the widgets and panels above it.</summary>
		static bool Visible(GameObject o)
		{
			// Walks from the object up to its root and tests each widget or panel alpha on its own
			// against 0.01.
			for (Transform t = o.transform; t != null; t = t.parent)
			{
				UIWidget widget = t.GetComponent<UIWidget>();
				UIPanel panel = t.GetComponent<UIPanel>();
				if (widget != null && widget.alpha < 0.01f || panel != null && panel.alpha < 0.01f) return false;
			}
			return true;
		}

		void Tap(string name)
		{
			GameObject target = Find(name);
			// Checked only when no object matched: the first open popup list whose items include
			// the tapped text.
			UIPopupList list = target != null ? null : ActiveObjects().Select(o => o.GetComponent<UIPopupList>()).FirstOrDefault(l => l != null && l.isOpen && l.items.Contains(name));
			if (list != null) { list.Select(name); Frames(1); return; } // an item of an open popup list
			if (target == null) { output.WriteLine("nothing named " + name + " on screen"); return; }
			Collider2D box = target.GetComponent<Collider2D>();
			Camera camera = null;
			// Uses the nearest Camera on the target or one of its ancestors.
			for (Transform t = target.transform; t != null && camera == null; t = t.parent) camera = t.GetComponent<Camera>();
			// With a 2D collider and a camera, the tap goes through the simulated mouse at the
			// object's screen point over three frames: move, press, release.
			if (box != null && camera != null)
			{
				Vector3 point = camera.WorldToScreenPoint(target.transform.position);
				Engine.SetMouse(point, false); // the pointer comes to the point a frame before it presses
				Frames(1);
				Engine.SetMouse(point, true);
				Frames(1);
				Engine.SetMouse(point, false);
				Frames(1);
				return;
			}
			// Without both a 2D collider and a camera, OnClick is sent straight to the object.
			// DontRequireReceiver keeps a missing handler from raising an error.
			target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			Frames(1);
		}

		void Key(string name, bool down)
		{
			KeyCode key;
			// Aliases are matched case-insensitively. Other names go to Enum.TryParse ignoring
			// case, so "space" gives Space and a numeric string is also accepted as a KeyCode
			// value.
			Dictionary<string, KeyCode> aliases = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
			{ { "Up", KeyCode.UpArrow }, { "Down", KeyCode.DownArrow }, { "Esc", KeyCode.Escape }, { "Enter", KeyCode.Return } };
			if (!aliases.TryGetValue(name, out key) && !Enum.TryParse(name, true, out key))
			{
				output.WriteLine("no key named " + name + " (e.g. Space, Up, Escape, N, C)");
				return;
			}
			// Press and release are separate commands, so a key can stay held across waits.
			Engine.SetKey(key, down);
			Frames(1);
		}

		void Drag(string[] words)
		{
			float[] v = new float[4];
			// words[0] is the command, so the coordinates are words[1] to words[4]. All stops at
			// the first value that fails to parse.
			if (words.Length != 5 || !Enumerable.Range(0, 4).All(i => float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])))
			{
				output.WriteLine("drag takes four screen coordinates: drag X1 Y1 X2 Y2");
				return;
			}
			Vector3 from = new Vector3(v[0], v[1]), to = new Vector3(v[2], v[3]);
			Engine.SetMouse(from, false); // the pointer comes to the start a frame before it presses
			Frames(1);
			Engine.SetMouse(from, true);
			Frames(1);
			// Six steps along the line: from (0,0) to (60,0) the pointer visits x = 10, 20 … 60
			// while pressed, then releases at the end point.
			for (int i = 1; i <= 6; i++)
			{
				Engine.SetMouse(Vector3.LerpUnclamped(from, to, i / 6f), true);
				Frames(1);
			}
			Engine.SetMouse(to, false);
			Frames(1);
		}

		/// <summary>
		/// The scene, the texts of active labels, text meshes and GUI, the open panels and popups, the sounds playing,
		/// and in the dealer and the garage the view's angle and the car's colours.
		/// </summary>
		void Show()
		{
			output.WriteLine("== " + Engine.Scene);
			foreach (GameObject o in ActiveObjects())
			{
				UILabel label = o.GetComponent<UILabel>();
				TextMesh mesh = o.GetComponent<TextMesh>();
				// A label is printed only if it is enabled, not blank and passes Visible. Line
				// breaks are shown as " / ".
				if (label != null && label.enabled && label.text.Trim().Length > 0 && Visible(o)) output.WriteLine("label " + o.name + ": " + label.text.Replace("\n", " / "));
				// A text mesh is printed unless it has a renderer that is disabled.
				if (mesh != null && mesh.text.Trim().Length > 0 && (o.renderer == null || o.renderer.enabled)) output.WriteLine("text " + o.name + ": " + mesh.text.Replace("\n", " / "));
				UIPopupList list = o.GetComponent<UIPopupList>();
				if (list != null && list.isOpen) output.WriteLine("open list " + o.name + ": " + string.Join(", ", list.items));
				// A panel without a parent is left out, so only nested, visible panels count as
				// open.
				if (o.GetComponent<UIPanel>() != null && o.transform.parent != null && Visible(o)) output.WriteLine("open panel " + o.name);
				// Popups are reported whenever their object is active, whatever their alpha.
				if (o.GetComponent<PopUp>() != null || o.GetComponent<TSPop>() != null) output.WriteLine("open popup " + o.name);
				if (o.GetComponent<DealerCameraMove>() != null || o.GetComponent<GarajCameraMove>() != null)
					output.WriteLine(string.Format(CultureInfo.InvariantCulture, "view: tilt {0:0.0}, turn {1:0.0}", o.transform.eulerAngles.x, o.transform.eulerAngles.y));
				CarBuild car = o.name == "_Car" ? o.GetComponent<CarBuild>() : null;
				// Runs only once a body has been placed under bodyIn. Colours are read from fixed
				// child positions of the body and of the first wheel container.
				if (car != null && car.bodyIn.childCount > 0)
				{
					Transform wheel = car.wheelContainers[0];
					output.WriteLine("colour body: " + Hex(car.bodyIn.GetChild(0).GetChild(0).renderer.sharedMaterials[0].color));
					output.WriteLine("colour brakes: " + Hex(wheel.GetChild(1).GetChild(0).renderer.sharedMaterial.color));
					// The wheel colour is printed only when the wheel's first child has a second
					// child.
					if (wheel.GetChild(0).childCount > 1) output.WriteLine("colour wheels: " + Hex(wheel.GetChild(0).GetChild(1).renderer.sharedMaterial.color));
				}
				foreach (AudioSource sound in o.GetComponents<AudioSource>().Where(a => a.isPlaying))
					output.WriteLine("sound " + o.name + ": " + sound.clip.name + (sound.mute ? ", muted" : "")
						+ (sound.pitch != 1 ? ", pitch " + sound.pitch.ToString("0.00", CultureInfo.InvariantCulture) : ""));
			}
			foreach (string text in Engine.GuiTexts) output.WriteLine("gui: " + text.Trim().Replace("\n", " / "));
		}

		static string Hex(Color c)
		{
			// Alpha is dropped: (1, 0.5, 0) gives 255, 128 (127.5 rounded to even), 0, printed as
			// "#FF8000".
			return "#" + string.Concat(new[] { c.r, c.g, c.b }.Select(v => Mathf.RoundToInt(v * 255).ToString("X2")));
		}
	}
}
