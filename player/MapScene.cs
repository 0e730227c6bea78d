using UnityEngine;
using B = Player.Build;

namespace Player
{
	/// <summary>
	/// CitySelect-final: "_Scripts" (CitySelect), the map with the three worlds' level icons (LevelClicked), the
	/// world buttons (WorldClicked), the top bar (money, gas with GasManager, back, GARAGE), OpponentDetails with
	/// its ProgressBar and RACE button, the PopUp, the Anchor, the transition camera (CameraEventHandler) and the
	/// loading overlay (LoadingManager). A level's markers are labels that say what they mark.
	/// </summary>
	public static class MapScene
	{
		static readonly string[] zones = { "MUMBAI", "LONDON", "MIAMI" };

		public static void Register()
		{
			Engine.RegisterScene("CitySelect-final", Build);
		}

		static void Build()
		{
			GameObject scripts = B.Obj("_Scripts");
			B.Audio(scripts);
			CitySelect city = scripts.AddComponent<CitySelect>();
			city.audioBoss = Assets.Sound("boss");
			city.audioMapChange = Assets.Sound("mapchange");
			city.audioLocked = Assets.Sound("locked");
			city.audioRaceButt = Assets.Sound("race");
			city.audioRegular = Assets.Sound("regular");
			city.audioClick = Assets.Sound("click");

			GameObject ui = B.Obj("UI");
			B.Obj("Anchor", ui, S.nguiWidth / 2, 333).AddComponent<Anchor>();
			GameObject map = B.Obj("Map", ui);
			map.AddComponent<BoxCollider>();
			city.map = map.transform;
			city.maps = new Transform[3];
			for (int w = 1; w <= 3; w++)
			{
				GameObject world = B.Inactive(B.Obj("World" + w, map, 0, -1000 * (w - 1)));
				city.maps[w - 1] = world.transform;
				int levels = w == 1 ? S.levelsDone1.Length : w == 2 ? S.levelsDone2.Length : S.levelsDone3.Length;
				for (int n = 0; n < levels; n++) Level(world, w, n);
			}

			GameObject all = B.Obj("AllGUI", ui);
			all.AddComponent<UIPanel>();
			city.allGUI = all;
			city.top = B.Add<UIWidget>("Top", all).gameObject;
			city.moneyLabel = B.Label("Money", city.top);
			city.gasManager = B.Obj("Gas", city.top).AddComponent<GasManager>();
			city.gasManager.gasLabel = city.gasManager.gameObject.AddComponent<UILabel>();
			B.Button("Back", city.top, city, "DoBack", "BACK");
			B.Button("GARAGE", city.top, city, "DoGarage", "GARAGE");
			B.Button("MoreGames", city.top, city, "DoMore", "MORE GAMES");
			city.bottom = B.Add<UIWidget>("Bottom", all).gameObject;
			city.zonesLabel = new UILabel[3];
			for (int w = 1; w <= 3; w++)
			{
				GameObject button = B.Obj(w.ToString(), city.bottom);
				button.AddComponent<BoxCollider>();
				button.AddComponent<WorldClicked>();
				city.zonesLabel[w - 1] = B.Label("Zone" + w, button, zones[w - 1]);
			}
			city.logos = B.Obj("Logos", all);
			city.opponentDetails = Details(all, city);
			city.popUp = B.PopUp(ui, scripts);
			city.secondaryCameraObj = Transition(city);
			city.loadingManager = Loading();
		}

		/// <summary>A level icon with its crew icon, markers and circles.</summary>
		static void Level(GameObject world, int w, int n)
		{
			GameObject go = B.Obj("Level" + n, world, 40 * n, 0);
			go.AddComponent<BoxCollider>();
			LevelClicked level = go.AddComponent<LevelClicked>();
			level.crewIcon = B.Sprite("CrewIcon", go);
			string name = "world " + w + " level " + n + ": ";
			level.unlockedTransf = Mark("Open", go, name + "open").transform;
			level.lockedTransf = Mark("Lock", go, name + "locked");
			level.doneTransf = Mark("Done", go, name + "done").transform;
			level.selectedTransf = Mark("Selected", go, name + "selected").transform;
			level.circle1 = B.Inactive(B.Obj("Circle1", go)).transform;
			level.circle2 = B.Inactive(B.Obj("Circle2", go)).transform;
		}

		static GameObject Mark(string name, GameObject level, string text)
		{
			return B.Inactive(B.Label(name, level, text).gameObject);
		}

		/// <summary>OpponentDetails: "In" (goIn and transIn) holds the boss block first, then the labels, icons, bar and RACE.</summary>
		static OpponentDetails Details(GameObject parent, CitySelect city)
		{
			OpponentDetails details = B.Add<OpponentDetails>("OpponentDetails", parent);
			GameObject inner = B.Add<UIWidget>("In", details.gameObject).gameObject;
			details.goIn = inner;
			details.transIn = inner.transform;
			GameObject boss = B.Inactive(B.Obj("Boss", inner));
			UI2DSprite portrait = B.Sprite("Portrait", boss);
			B.Label("Rank", portrait.gameObject);
			B.Label("Suffix", portrait.gameObject);
			details.nameLabel = B.Label("Name", inner);
			details.crewLabel = B.Label("Crew", inner);
			details.crewIcon = B.Sprite("CrewIcon", inner);
			details.crewIcons = new[] { Assets.Sprite("crew0"), Assets.Sprite("crew1"), Assets.Sprite("crew2") };
			details.carIcon = B.Sprite("CarIcon", inner);
			details.performanceLabel = B.Label("Performance", inner);
			UI2DSprite bar = B.Sprite("PerformanceBar", inner);
			B.Sprite("Full", bar.gameObject).width = 220;
			details.performanceBar = bar.gameObject.AddComponent<ProgressBar>();
			details.prizeLabel = B.Label("Prize", inner);
			details.prize = details.prizeLabel.gameObject;
			details.lockedLabel = B.Label("Locked", inner).gameObject;
			details.difficultyLabel = B.Label("Difficulty", inner).gameObject;
			city.raceButton = B.Button("RACE", inner, city, "DoRace", "RACE");
			details.raceButton = city.raceButton.gameObject;
			return details;
		}

		/// <summary>
		/// The transition camera: "Forward" slides the 3D map and ends by asking for "Reverse"; "Backwards" places
		/// the map at the new world and, at its start, freezes and hands over to CitySelect.AnimationDone.
		/// </summary>
		static GameObject Transition(CitySelect city)
		{
			GameObject go = B.Inactive(B.Obj("SecondaryCamera"));
			go.AddComponent<Camera>();
			Animator animator = go.AddComponent<Animator>();
			animator.enabled = false;
			animator.AddState(B.Clip("Forward", 1.2f, 0, "OnStart", 0, "SlideForward", 0.6f, "ChangeMapPos", 1.2f, "OnComplete")).onTrigger["Reverse"] = "Backwards";
			animator.AddState(B.Clip("Backwards", 1.2f, 0, "ChangeMapPos", 0, "OnStart"));
			CameraEventHandler handler = go.AddComponent<CameraEventHandler>();
			handler.script = city;
			handler.map = B.Obj("Globe", go);
			handler.positions = new[] { new Vector3(0, 0, 10), new Vector3(5, 0, 10), new Vector3(10, 0, 10) };
			return go;
		}

		/// <summary>The loading overlay, a root object so that it outlives the scene change.</summary>
		static LoadingManager Loading()
		{
			GameObject go = B.Obj("LoadingManager");
			LoadingManager loading = go.AddComponent<LoadingManager>();
			loading.loadingCam = B.Add<Camera>("Camera", go);
			Animator curtain = B.Add<Animator>("Curtain", go);
			curtain.AddState(B.Clip("In", 0.5f));
			loading.animators = new[] { curtain };
			loading.particles = new[] { B.Obj("Particles", go) };
			loading.nameLabel = B.Add<TextMesh>("Name", go);
			loading.titleLabel = B.Add<TextMesh>("Title", go);
			loading.message = B.Add<TextMesh>("Message", go);
			loading.character = B.Add<SpriteRenderer>("Character", go);
			B.Inactive(go);
			return loading;
		}
	}
}
