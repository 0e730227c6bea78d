using UnityEngine;
using B = Player.Build;

namespace Player
{
	/// <summary>
	/// World1-final to World3-final, the race: "_Scripts" (_Game) with the finish line, the cars "__Car_Player"
	/// (PlayerControl, Rigging) and "__Car_Bot" (BotControl), the main camera (CameraFollowSharp, ActivateRPM,
	/// its countdown first, "Sunet RPM" with EngineSoundRPM), the HUD camera (InputChecker) with the black sprite,
	/// "HUD" (HudHandler, the controls, the top bar, the shift labels, SpeedScroll), the pause menu and "_results"
	/// (ResultsPopUp), the black GUI texture and HUDFPS. HUD buttons are 2D boxes on the layer InputChecker reads.
	/// </summary>
	public static class RaceScene
	{
		const int GuiLayer = 8;

		public static void Register()
		{
			for (int n = 1; n <= 3; n++) Engine.RegisterScene("World" + n + "-final", Build);
			Assets.Prefab("TutorialInGame", () =>
			{
				GameObject tutorial = B.Obj("TutorialInGame");
				Text("TutorialText", tutorial, "");
				return tutorial;
			});
			Assets.Prefab("DialogSabotage", Dialog);
			Assets.Prefab("ExplosionSabotage", () => B.Obj("ExplosionSabotage"));
		}

		static void Build()
		{
			RenderSettings.skybox = Assets.Material("skybox");
			RenderSettings.fogColor = new Color(0.21f, 0.27f, 0.31f);

			_Game game = B.Add<_Game>("_Scripts");
			game.linieDeFinish = B.Obj("LinieDeFinish").transform;
			Light spot = B.Add<Light>("Spot Light", game.linieDeFinish.gameObject, 0, 6);
			spot.gameObject.AddComponent<SpotLightQuality>();
			B.Obj("Blink", game.linieDeFinish.gameObject, 0, 5).AddComponent<BlinkingLight>();

			PlayerControl player = Car<PlayerControl>("__Car_Player", game, -1.5f);
			player.gameObject.AddComponent<Rigging>().script = game;
			ProjectorMoving projector = B.Add<ProjectorMoving>("Projector", player.gameObject, 0, 3);
			projector.playerCar = player.transform;
			projector.factor = 0.01f;
			BotControl bot = Car<BotControl>("__Car_Bot", game, 1.5f);
			game.car = player.transform;
			game.bot = bot.transform;

			// The main camera: the intro ends by starting the countdown camera move, which ends by showing the
			// countdown (child 0). Its numbers' clip ends in StartGame on CallStart, a child's relay, so that
			// Countdown.StartGame runs once (a clip event reaches every script of its object).
			GameObject cam = B.Obj("Main Camera", null, -70, 1.3f, -5.45f);
			cam.transform.eulerAngles = new Vector3(1, 300, 0);
			cam.AddComponent<Camera>().fieldOfView = 45.8f;
			cam.AddComponent<AudioListener>();
			Animation moves = B.Animation(cam, B.Clip("Dinamica Camera Intro", 4, 4f, "StartCountDown"),
				B.Clip("Dinamica Camera Cronometru", 1.5f, 1.5f, "ActuallyStartCountdown"), B.Clip("Dinamica Camera Results", 2));
			moves.clip = moves["Dinamica Camera Intro"].clip;
			moves.playAutomatically = true;
			CameraFollowSharp follow = cam.AddComponent<CameraFollowSharp>();
			follow.target = player.transform;
			game.camScript = follow;
			Countdown countdown = B.Inactive(B.Obj("Countdown", cam)).AddComponent<Countdown>();
			GameObject numbers = Text("Numbers", countdown.gameObject, "3 2 1").gameObject;
			Animation count = B.Animation(numbers, B.Clip("Countdown", 3, 3f, "StartGame"));
			count.clip = count["Countdown"].clip;
			count.playAutomatically = true;
			numbers.AddComponent<CallStart>().countDown = countdown;
			cam.AddComponent<ActivateRPM>();
			B.Obj("FMOD Listener", cam);
			GameObject engine = B.Obj("Sunet RPM", cam);
			B.Audio(engine).loop = true;
			game.soundRPM = engine.AddComponent<EngineSoundRPM>();
			game.soundRPM.engine1 = Assets.Sound("engine", 2);

			InputChecker input = Hud(game, player, bot, follow);
			countdown.player = player;
			countdown.bot = bot;
			countdown.hud = input;
			countdown.hudHandler = input.hudHandler;

			game.blackGuiT = B.Inactive(B.Obj("BlackGuiT")).AddComponent<GUITexture>();
			game.blackGuiT.gameObject.AddComponent<GuiTextureStretchOnScreen>();
			B.Obj("HUDFPS").AddComponent<HUDFPS>();
		}

		/// <summary>
		/// A car: Rigidbody (a car's mass, so a race lasts seconds), child 0 "BodyContainer" (CarBuildInGame,
		/// "Body" that takes the model, the headlights), the wheels with a holder each, "Umbra_masina" and "Nos"
		/// with the flame and the nitro symbol.
		/// </summary>
		static T Car<T>(string name, _Game game, float z) where T : Car
		{
			GameObject root = B.Obj(name, null, -80, 0, z);
			root.AddComponent<Rigidbody>().mass = 1000;
			T car = root.AddComponent<T>();
			car.scripts = game;
			GameObject container = B.Obj("BodyContainer", root);
			car.bodyIn = B.Obj("Body", container).transform;
			container.AddComponent<CarBuildInGame>().faruri = B.Obj("Faruri", container, 2, 0.6f);
			Transform[] wheels = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				wheels[i] = B.Obj("Wheel" + (i + 1), root).transform;
				B.Obj("Holder", wheels[i].gameObject);
			}
			car.wheelFL = wheels[0];
			car.wheelFR = wheels[1];
			car.wheelBL = wheels[2];
			car.wheelBR = wheels[3];
			B.Obj("Umbra_masina", root);
			GameObject nos = B.Obj("Nos", root);
			car.nitroParticle = B.Inactive(Assets.Mesh("Flame"));
			car.nitroParticle.transform.SetParent(nos.transform);
			car.nitroParticle.AddComponent<Flick>();
			car.nitroSymbol = B.Inactive(Text("NosSymbol", root, name == "__Car_Bot" ? "BOT NITRO ON" : "NITRO ON").gameObject);
			return car;
		}

		/// <summary>The HUD camera: 0 the black sprite, 1 "HUD", then the pause menu, "_results" and the accelerating sound.</summary>
		static InputChecker Hud(_Game game, PlayerControl player, BotControl bot, CameraFollowSharp follow)
		{
			GameObject go = B.Obj("HUD Camera");
			Camera camera = go.AddComponent<Camera>();
			camera.orthographic = true;
			B.Audio(go);
			go.AddComponent<SoundHandler>();
			InputChecker input = go.AddComponent<InputChecker>();
			input.guiL = 1 << GuiLayer;
			input.car = player.transform;
			input.bot = bot.transform;
			input.camScript = follow;
			input.pauseButtonClick = go.audio;
			game.hudCamera = go.transform;

			// A 2D box over the whole view, off the buttons' layer: "tap Black" touches the screen.
			GameObject black = B.Obj("Black", go, 0, 0, 5);
			black.AddComponent<SpriteRenderer>().color = Color.black;
			black.AddComponent<BoxCollider2D>().size = new Vector2(18, 10);
			B.Animation(black, B.Clip("Black Camera Results", 1));
			follow.black = black;

			GameObject hud = B.Obj("HUD", go, 0, 0, 6);
			follow.hud = hud;
			HudHandler handler = input.hudHandler = hud.AddComponent<HudHandler>();
			handler.player = player;
			player.hudHandler = handler;
			handler.firstGreen = new Color(0.6f, 1, 0.4f);
			handler.lastGreen = new Color(0, 0.8f, 0);

			GameObject tacho = B.Obj("Tachometer", hud, 0, -3.2f);
			handler.needle = B.Obj("Needle", tacho).transform;
			B.Obj("Halo", handler.needle.gameObject).AddComponent<SpriteRenderer>();
			handler.arrowUp = B.Inactive(Text("ArrowUp", tacho, "SHIFT UP").gameObject);
			handler.arrowDown = B.Inactive(Text("ArrowDown", tacho, "RED ZONE").gameObject);

			// Child 1, the controls at the bottom (the sabotage dialog lowers them); NosAndPedalAligner insets the
			// pedal, the gear button and nitro from the sides by their height.
			GameObject controls = B.Obj("Controls", hud);
			controls.AddComponent<HudAlligner>().down = true;
			input.acceleratie = Pad("Pedala", B.Obj("PedalGroup", controls), "PEDAL", 0, 1.5f).transform;
			GameObject panel = B.Obj("GearPanel", controls);
			panel.AddComponent<SpriteRenderer>();
			GameObject gearUp = B.Inactive(Pad("GearUp", panel, "SHIFT", 0, 1.5f));
			Text("Gear", gearUp, "1");
			Text("Neutral", panel, "N");
			input.gearUp = gearUp.transform;
			handler.gearUp = gearUp;
			GameObject nitro = Pad("Nitro", controls, "NITRO", 0, 1.5f);
			B.Audio(nitro);
			handler.nos = nitro.AddComponent<NitroHUD>();
			handler.nos.circle = Assets.Material("nitro circle");
			handler.nos.needle = B.Obj("NitroNeedle", nitro).transform;
			B.Audio(handler.nos.needle.gameObject);
			B.Obj("Glow", handler.nos.needle.gameObject);
			input.nos = nitro.transform;
			NosAndPedalAligner aligner = hud.AddComponent<NosAndPedalAligner>();
			aligner.nos = input.nos;
			aligner.gearUp = input.gearUp;
			aligner.acceleratie = input.acceleratie;

			GameObject top = B.Obj("TopBar", hud, -7.5f);
			top.AddComponent<HudAlligner>().up = true;
			input.carSymbol = B.Obj("CarSymbol", top, 0, -0.6f).transform;
			input.botSymbol = B.Obj("BotSymbol", top, 0, -0.9f).transform;
			input.distanceText = Text("Distance", top, "", 7.5f, -1.4f);
			Pad("PauseBtn", top, "PAUSE", 15.5f, -0.6f);

			// EARLY SHIFT, GOOD, PERFECT, OVER REV wait off the left edge until HudHandler slides one in.
			GameObject labels = B.Obj("Labels", hud, -5, 1.5f);
			handler.labels = labels.transform;
			foreach (string text in new[] { "EARLY SHIFT", "GOOD", "PERFECT", "OVER REV" })
			{
				TextMesh label = Text(text.Replace(" ", ""), labels, text, -4.74f);
				label.gameObject.AddComponent<MeshRenderer>().enabled = false;
				label.gameObject.AddComponent<OnScreen>().view = camera;
			}

			SpeedScroll speed = input.scroll = B.Add<SpeedScroll>("Speed", hud, 3, -3.2f);
			speed.renderer1 = Digit("Digit1", speed.gameObject);
			speed.renderer10 = Digit("Digit10", speed.gameObject);
			speed.renderer100 = Digit("Digit100", speed.gameObject);
			speed.blurredNumbers = Assets.Material("numbers blurred");

			GameObject pause = B.Inactive(B.Obj("PauseMenu", go));
			input.pauseMenu = pause.AddComponent<PauseMenu>();
			// RESUME alone: while paused InputChecker sends every click to PauseBtn, and no screen changes with time stopped.
			Caption(Pad("Resume", pause, null, 0, 1), "RESUME");

			game.results = Results(go);
			GameObject accel = B.Obj("AccelSound", go);
			input.carAccelSound = B.Audio(accel);
			accel.AddComponent<SoundHandler>();
			return input;
		}

		/// <summary>
		/// "_results": the vignette, the title (its first child the text), the subtitle, the rows (four shift
		/// categories, the bonus and "Total") and the buttons Retry, Garage and the third, which carries Map so
		/// that it goes with it when a first win of levels 11 to 13 leaves one button.
		/// </summary>
		static ResultsPopUp Results(GameObject parent)
		{
			GameObject go = B.Inactive(B.Obj("_results", parent, 0, 0, 7));
			ResultsPopUp results = go.AddComponent<ResultsPopUp>();
			results.vignette = B.Obj("Vignette", go);
			results.vignette.AddComponent<VignetteStretching>();
			results.title = B.Obj("Header", go, 0, 3.5f);
			results.titleText = Text("Title", results.title, "");
			results.subTitle = Text("SubTitle", go, "", 0, 2.7f);
			results.results = B.Obj("Results", go);
			string[] rows = { "EarlyShift", "Good", "Perfect", "OverRev" };
			results.categories = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject row = B.Obj(rows[i], results.results, 0, 1.8f - 0.7f * i);
				Text("Count", row, "");
				Text("Prize", row, "");
				Text("Label", row, "");
				results.categories[i] = row.transform;
			}
			results.bonus = Text("Bonus", results.results, "", 0, -1);
			results.total = Text("Total", results.results, "", 0, -1.7f);
			GameObject retry = Caption(Pad("Retry", go, null, -4, -3.5f), "RETRY");
			GameObject garage = Caption(Pad("Garage", go, null, 0, -3.5f), "GARAGE");
			GameObject more = Caption(Pad("DoMore", go, null, 4, -3.5f), "MORE GAMES");
			Caption(Pad("Map", more, null, 0, 1.2f), "MAP");
			results.buttons = new[] { retry, garage, more };
			return results;
		}

		static GameObject Dialog()
		{
			GameObject go = B.Obj("DialogSabotage");
			DialogSabotage dialog = go.AddComponent<DialogSabotage>();
			dialog.character = B.Obj("Character", go, 0, -2).transform;
			dialog.dialog = Text("Dialog", go, "", 0, 1);
			return go;
		}

		static TextMesh Text(string name, GameObject parent, string text, float x = 0, float y = 0)
		{
			TextMesh mesh = B.Add<TextMesh>(name, parent, x, y);
			mesh.text = text;
			return mesh;
		}

		/// <summary>A HUD button: a 2D box on the layer InputChecker reads, with its own caption when one is given.</summary>
		static GameObject Pad(string name, GameObject parent, string caption, float x, float y)
		{
			GameObject go = B.Obj(name, parent, x, y);
			go.layer = GuiLayer;
			go.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
			if (caption != null) go.AddComponent<TextMesh>().text = caption;
			return go;
		}

		/// <summary>The button's label as its first child, which ResultsPopUp rewrites.</summary>
		static GameObject Caption(GameObject button, string text)
		{
			Text("Label", button, text);
			return button;
		}

		static Renderer Digit(string name, GameObject parent)
		{
			GameObject go = Assets.Mesh(name);
			go.renderer.sharedMaterial = Assets.Material("numbers");
			go.transform.SetParent(parent.transform);
			return go.renderer;
		}
	}

	/// <summary>The player's culling: a text mesh off the camera's view is not drawn (so `show` leaves it out).</summary>
	public class OnScreen : MonoBehaviour
	{
		public Camera view;

		void LateUpdate()
		{
			float x = view.WorldToScreenPoint(transform.position).x;
			renderer.enabled = x >= 0 && x <= Screen.width;
		}
	}
}
