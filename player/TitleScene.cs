using UnityEngine;

namespace Player
{
	/// <summary>
	/// TitleScreen-final: the persistent "_Game" (S, MusicHandler), "UI Root" with the buttons (Play, Options,
	/// MoreGames, Logo), the Options panel, the yes/no popup and the Bonus panel, and "_Scripts" (TitleScreen,
	/// DeviceChecking).
	/// </summary>
	public static class TitleScene
	{
		public static void Register()
		{
			Engine.RegisterScene("TitleScreen-final", Build);
		}

		static void Build()
		{
			GameObject game = Player.Build.Obj("_Game");
			game.AddComponent<S>();
			Player.Build.Audio(game);
			MusicHandler handler = game.AddComponent<MusicHandler>();
			handler.regularMusic = Assets.Sound("music", 60);
			handler.winMusic = Assets.Sound("win", 5);

			GameObject scripts = Player.Build.Obj("_Scripts");
			TitleScreen title = scripts.AddComponent<TitleScreen>();
			scripts.AddComponent<DeviceChecking>();
			scripts.AddComponent<_Screen>();

			// The UI camera's source plays the click sounds; SoundHandler mutes it when sound is off.
			GameObject root = Player.Build.Obj("UI Root");
			Player.Build.Audio(root);
			root.AddComponent<SoundHandler>();

			// The buttons wait below the screen (the logo too) until TitleScreen moves them in.
			title.buttons = new GameObject[]
			{
				Button("Play", root, title, "Play", "PLAY").gameObject,
				Button("Options", root, title, "Options", "OPTIONS").gameObject,
				Button("MoreGames", root, title, "DoMore", "MORE GAMES").gameObject,
				Player.Build.Sprite("Logo", root, "logo").gameObject
			};
			float[] x = { 0, -350, 350, 0 };
			for (int i = 0; i < 4; i++) title.buttons[i].transform.localPosition = new Vector3(x[i], i == 3 ? -520 : -370);

			title.optionsPannel = OptionsPanel(root, title);
			title.optionsPannel.popUp = Popup(root, title.optionsPannel.gameObject);
			title.bonusPannel = BonusPanel(root, scripts);
		}

		/// <summary>A button whose caption (child 0) has the button's name, so that `show` tells what to tap.</summary>
		static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method, string caption)
		{
			UIButton button = Player.Build.Button(name, parent, target, method);
			Player.Build.Label(name, button.gameObject, caption);
			return button;
		}

		/// <summary>OptionsPanel: vignette, title, bg whose child 0 scrolls the toggles, the arrows and Close.</summary>
		static Options OptionsPanel(GameObject root, TitleScreen title)
		{
			GameObject panel = Player.Build.Inactive(Player.Build.Obj("OptionsPanel", root));
			panel.AddComponent<UIPanel>();
			Options options = panel.AddComponent<Options>();
			options.vignette = Player.Build.Sprite("Vignette", panel).gameObject;
			options.title = Player.Build.Sprite("Title", panel, "options title").gameObject;
			options.bg = Player.Build.Sprite("Bg", panel).gameObject;
			GameObject content = Player.Build.Obj("Content", options.bg);
			string[] toggles = { "SoundToggle", "MusicToggle", "QualityToggle", "Reset" };
			options.buttons = new GameObject[toggles.Length];
			UILabel[] labels = new UILabel[toggles.Length];
			for (int i = 0; i < toggles.Length; i++)
			{
				UIButton button = Button(toggles[i], content, options, toggles[i], i == 3 ? "RESET" : "");
				options.buttons[i] = button.gameObject;
				labels[i] = button.transform.GetChild(0).GetComponent<UILabel>();
			}
			options.sound = labels[0];
			options.music = labels[1];
			options.quality = labels[2];
			options.arrowUp = Player.Build.Button("ArrowUp", panel, options, "ScrollUp").gameObject;
			options.arrowDown = Player.Build.Button("ArrowDown", panel, options, "ScrollDown").gameObject;
			options.arrowUp.transform.localPosition = new Vector3(0, 150);
			options.arrowDown.transform.localPosition = new Vector3(0, -150);
			Button("Close", panel, title, "CloseOptions", "BACK");
			return options;
		}

		/// <summary>Popup (TSPop): the message, Yes (child 1, its label first) and No; "scripts" gets ConfirmReset.</summary>
		static TSPop Popup(GameObject root, GameObject receiver)
		{
			GameObject go = Player.Build.Inactive(Player.Build.Obj("Popup", root));
			TSPop popup = go.AddComponent<TSPop>();
			popup.scripts = receiver;
			popup.messageLabel = Player.Build.Label("Message", go);
			popup.yesButton = Button("Yes", go, popup, "YesButton", "YES").transform;
			popup.noButton = Button("No", go, popup, "NoButton", "NO").transform;
			popup.yesButton.localPosition = new Vector3(130, -80);
			popup.noButton.localPosition = new Vector3(-130, -80);
			return popup;
		}

		/// <summary>BonusPanel: vignette, title, Day1..Day5 (check, value, DAY# and the entry's own widget) and Close.</summary>
		static Bonus BonusPanel(GameObject root, GameObject scripts)
		{
			GameObject panel = Player.Build.Inactive(Player.Build.Obj("BonusPanel", root));
			panel.AddComponent<UIPanel>();
			Bonus bonus = panel.AddComponent<Bonus>();
			bonus.scripts = scripts;
			bonus.vignette = Player.Build.Sprite("Vignette", panel).gameObject;
			bonus.title = Player.Build.Sprite("Title", panel, "bonus title").gameObject;
			bonus.bonusDays = new Transform[Variables.bonusForReplay.Length];
			for (int i = 0; i < bonus.bonusDays.Length; i++)
			{
				GameObject day = Player.Build.Sprite("Day" + (i + 1), panel).gameObject;
				day.transform.localPosition = new Vector3(-400 + i * 200, 0);
				Player.Build.Sprite("Check", day, "check");
				Player.Build.Label("Value", day);
				Player.Build.Label("Day", day);
				bonus.bonusDays[i] = day.transform;
			}
			Button("Close", panel, bonus, "HidePannel", "OK");
			return bonus;
		}
	}
}
