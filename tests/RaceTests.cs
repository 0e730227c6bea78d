/*
 * Plays whole races through a Session's command runner and checks the printed HUD text, the saved
 * progress and the scene changes. Race gives a fresh session a copy of car 4 as its only car,
 * saves, and loads the world scene as if arriving from the map. Start, Drive and Finish then feed
 * the countdown, the shifting and the finish in that order. Some checks call game methods directly
 * or read private fields through reflection. Every Session resets the game's statics and the
 * engine, so each test begins from launch state.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RaceTests
	{
		/// <summary>A player with car 4 comes to a race from the map, as S.ChangeScreen(Game) leaves the screens.</summary>
		static Session Race(int level = 1, Action setup = null)
		{
			// The new Session resets the statics and engine and starts the runner over a fresh
			// prefs file, so the S edits below land on launch defaults.
			Session s = new Session();
			// The clone keeps edits made by setup, such as the nitro value, off the shared
			// Variables.cars entry.
			S.ownedCars.Add((ArrayList)Variables.cars[3].Clone());
			S.selectedCar = 3;
			S.currentLevel = level;
			// Setup runs before S.Save, so its changes are stored along with the car.
			if (setup != null) setup();
			S.Save();
			// Setting both the current and the last screen to CitySelect gives the world scene the
			// same state as arriving from the map.
			S.currentScreen = S.lastScreen = S.screens.CitySelect;
			// The scene name comes from worldNumber, so world 2 loads "World2-final".
			Engine.LoadScene("World" + S.worldNumber + "-final");
			// Gives the loaded scene 0.1 s of run time before any test looks up its objects by
			// name.
			s.Run("wait 0.1");
			return s;
		}

		/// <summary>
		/// Looks the object up on every read, so it follows scene reloads; with no "__Car_Player"
		/// in the scene, GetComponent is called on null and throws.
		/// </summary>
		static PlayerControl Car { get { return GameObject.Find("__Car_Player").GetComponent<PlayerControl>(); } }
		static BotControl Bot { get { return GameObject.Find("__Car_Bot").GetComponent<BotControl>(); } }
		/// <summary>
		/// Reads a non-public instance field by name; an unknown name leaves GetField null and the
		/// GetValue call throws.
		/// </summary>
		static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
		/// <summary>
		/// The field is looked up on typeof(Car), so the same helper reads the gear of both the
		/// player car and the bot.
		/// </summary>
		static int Gear(Car car) { return (int)typeof(Car).GetField("currentGear", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(car); }

		/// <summary>A tap skips the intro, the pedal starts the countdown and is held through it.</summary>
		static void Start(Session s) { s.Run("tap Black", "press Space", "wait 3.1"); }

		/// <summary>Shifts with Up whenever the rev needle passes rpm, until the line; then the results.</summary>
		static string Drive(Session s, float rpm)
		{
			Start(s);
			// Pressing Up whenever RPM reaches the threshold and releasing it otherwise makes one
			// shift per climb; the 1500-command cap ends a race that never sets checkedForWin.
			// Shifting at 470 wins level 1 and at 400 loses, as J25 shows.
			for (int i = 0; i < 1500 && !_Game.checkedForWin; i++) s.Run(Car.RPM >= rpm ? "press Up" : "release Up");
			// The five-second wait gives the results panel time to appear before it is printed.
			return s.Run("wait 5", "show");
		}

		static string Finish(Session s)
		{
			Start(s);
			// Puts the player one unit past S.finishLine right after the start, which ends the
			// race without driving it.
			Car.transform.position = new Vector3(S.finishLine + 1, 0, -1.5f);
			return s.Run("wait 5", "show");
		}

		[Fact]
		public void J21_IntroCountdownAndTutorial()
		{
			Session s = Race();
			// Before the intro is over, the pedal button is not shown.
			Assert.DoesNotContain("Pedala", s.Run("show"));
			Assert.Contains("text TutorialText: ACCELERATE USING SPACE / AND KEEP IT IN / THE GREEN ZONE", s.Run("wait 4", "show"));
			// Tapping the pedal is what starts the 3-2-1 countdown.
			Assert.Contains("text Numbers: 3 2 1", s.Run("tap Pedala", "wait 0.1", "show"));
			s.Run("press Space", "wait 1");
			// During the countdown the held pedal raises the player's revs while neither car has
			// started and the bot's revs stay at 0.
			Assert.True(Car.RPM > 300 && !Car.started && Bot.RPM == 0);
			// Two more seconds finish the countdown, so both cars start, gear 1 shows and the
			// numbers are gone.
			string started = s.Run("wait 2", "show");
			Assert.True(Car.started && Bot.started);
			Assert.Contains("text Gear: 1", started);
			Assert.DoesNotContain("Numbers", started);
			Assert.Contains("text TutorialText: NOW SHIFT THE GEAR / PRESS UP ARROW KEY", s.Run("wait 0.7", "show"));
			// The first shift changes the tutorial prompt, and the second one below removes the
			// Tutorial object.
			s.Run("press Up", "release Up", "wait 1");
			Assert.Contains("text TutorialText: SHIFT AGAIN!", s.Run("show"));
			s.Run("press Up", "release Up");
			Assert.Null(GameObject.Find("Tutorial"));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J22_PedalShiftNitroAndGauges()
		{
			// Setup sets the owned car's nitro entry to 1 before the save, so the race has nitro
			// available.
			Session s = Race(1, () => S.ownedCars[0][(int)S.car.nitro] = 1);
			Start(s);
			while (Car.RPM < 460) s.Run("wait 0.01");
			// A shift at 460 revs is graded 2, which the HUD shows as GOOD and stores in
			// gearChanged[1] for the first shift.
			string shifted = s.Run("press Up", "release Up", "show");
			Assert.Contains("text Gear: 2", shifted);
			Assert.Contains("text GOOD: GOOD", shifted);
			Assert.Equal(2, S.gearChanged[1]);
			// The regex allows any distance from 400 m to 479 m.
			Assert.Matches("text Distance: 4[0-7][0-9]m", shifted);
			Assert.True(GameObject.Find("Digit1").renderer.material.GetTextureOffset("_MainTex").y > 0);
			Assert.True(GameObject.Find("CarSymbol").transform.localPosition.x > 0);
			Assert.Contains("text NosSymbol: NITRO ON", s.Run("press N", "wait 0.5", "show"));
			// Half a second of held nitro leaves the fuel between 0.6 and 0.8.
			Assert.InRange(Car.nitroFuel, 0.6f, 0.8f);
			Assert.True(GameObject.Find("NitroNeedle").transform.localEulerAngles.z > 150);
			Assert.DoesNotContain("NITRO ON", s.Run("release N", "show"));
			Assert.True(GameObject.Find("Digit10").renderer.material.GetTextureOffset("_MainTex").y > 0);
			s.Run("wait 2.2");
			// Two seconds after the shift the camera's field of view is back at 45.8, checked to 3
			// decimal places.
			Assert.Equal(45.8f, GameObject.Find("Main Camera").camera.fieldOfView, 3); // back after the shift
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J23_TheBotDrivesShiftsAndUsesNitro()
		{
			// Level 9 gives a bot that reaches gear 5 and past x 50 within six seconds of the
			// start.
			Session s = Race(9);
			Start(s);
			s.Run("wait 6");
			Assert.True(Bot.transform.position.x > 50);
			Assert.True(Gear(Bot) >= 5);
			Assert.True(Bot.nitroFuel < 1);
			Assert.True(GameObject.Find("BotSymbol").transform.localPosition.x > 4);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J24_PauseAndResume()
		{
			Session s = Race();
			Start(s);
			// Esc pauses the race and shows the RESUME label.
			Assert.Contains("text Label: RESUME", s.Run("press Esc", "release Esc", "show"));
			float x = Car.transform.position.x;
			s.Run("wait 1");
			// While paused, timeScale is 0, so a second of waiting leaves the car's x unchanged.
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(x, Car.transform.position.x);
			Assert.DoesNotContain("RESUME", s.Run("tap Resume", "show"));
			Assert.Equal(1, Time.timeScale);
			s.Run("wait 0.5");
			Assert.True(Car.transform.position.x > x);
			// PauseBtn toggles: one tap pauses, the next one resumes.
			Assert.Contains("text Label: RESUME", s.Run("tap PauseBtn", "show"));
			Assert.DoesNotContain("RESUME", s.Run("tap PauseBtn", "show"));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J25_WinPaysAndMarksTheLevelLossDoesNot()
		{
			Session s = Race();
			int money = S.money;
			string won = Drive(s, 470);
			Assert.Contains("text Title: YOU WON", won);
			// After the win the camera's pitch has turned to between 5 and 5.5 degrees.
			Assert.InRange(GameObject.Find("Main Camera").transform.eulerAngles.x, 5f, 5.5f); // turned toward its end rotation
			Assert.Contains("text Bonus: 1300", won);
			int pay = 0;
			// A grade 2 shift pays 50 and a grade 3 shift pays 100, others nothing; for example
			// grades 2, 3, 3 pay 250, so the total shown is 1550.
			foreach (int grade in S.gearChanged) pay += grade == 2 ? 50 : grade == 3 ? 100 : 0;
			Assert.True(pay > 0);
			Assert.Contains("text Total: " + (1300 + pay), won);
			// The prize and the shift pay are credited exactly once, so the sum matches S.money.
			money += 1300 + pay;
			Assert.Equal(money, S.money);
			// Restart reloads the statics from the same prefs file, so the win mark for level 1
			// and the money must have been saved.
			s.Restart();
			Assert.Equal(1, S.levelsDone1[1]);
			Assert.Equal(money, S.money);

			// A new Race has its own prefs file, so level 1 starts unmarked again.
			s = Race();
			string lost = Drive(s, 400);
			Assert.Contains("text Title: YOU LOST", lost);
			Assert.Contains("text Bonus: 0", lost);
			// A loss leaves level 1's entry at 0.
			Assert.Equal(0, S.levelsDone1[1]);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J26_AfterTheResults()
		{
			Session s = Race();
			Finish(s);
			Assert.Contains("page parent.location.href='http://www.more-games.example/", s.Run("tap DoMore"));
			// Retry reloads the same world scene, and Finish is repeated because the scene starts
			// over.
			Assert.Contains("scene World1-final", s.Run("tap Retry", "wait 0.3"));
			Finish(s);
			Assert.Contains("scene Garage-final", s.Run("tap Garage", "wait 0.3"));
			s = Race();
			Finish(s);
			Assert.Contains("scene CitySelect-final", s.Run("tap Map", "wait 0.3"));

			// Level 11 shows CONTINUE and a Dealer button in place of RETRY.
			s = Race(11);
			string results = Finish(s);
			Assert.Contains("text Label: CONTINUE", results);
			Assert.DoesNotContain("RETRY", results);
			Assert.Contains("scene Dealer-final", s.Run("tap Dealer", "wait 0.3"));
			// At level 13, CONTINUE leads to the story scene.
			s = Race(13);
			Finish(s);
			Assert.Contains("scene Story-final", s.Run("tap Continue", "wait 0.3"));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J27_SabotageOnTheStoryRace()
		{
			// Level 0 with introPoint 0 is the story race, which ends in sabotage.
			Session s = Race(0, () => S.introPoint = 0);
			Start(s);
			// Drives with 470-rev shifts until the car passes x 205 or 900 commands have run.
			for (int i = 0; i < 900 && Car.transform.position.x < 205; i++) s.Run(Car.RPM >= 470 ? "press Up" : "release Up");
			Assert.Contains("text Dialog: Your car has been sabotaged!", s.Run("show"));
			// After the sabotage message the car no longer accelerates.
			Assert.False(Car.accelerate);
			s.Run("wait 0.5");
			// The Controls panel slides down to y -8, checked to one decimal place.
			Assert.Equal(-8, GameObject.Find("Controls").transform.localPosition.y, 1);
			Assert.Contains("scene Story-final", s.Run("wait 8"));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J30_FrameRateAndLogOverlay()
		{
			Session s = Race();
			// The overlay prints the frame rate, 60, from the start.
			Assert.Contains("gui: 60", s.Run("show"));
			Finish(s);
			Assert.Contains("gui: WaitAndChangeToGarage / ChangeToGarage", s.Run("tap Garage", "show"));
		}

		[Fact]
		public void J8_WinTuneEnginePitchAndSoundOff()
		{
			Session s = Race();
			s.Run("tap Black", "press Space", "wait 1");
			// Pitch is 1 + 3 × RPM, so an RPM of 0.5 prints "pitch 2.50"; the invariant culture
			// keeps the decimal point a dot.
			float pitch = 1 + EngineSoundRPM.RPM * 3;
			Assert.True(pitch > 2);
			Assert.Contains("sound Sunet RPM: engine, pitch " + pitch.ToString("0.00", CultureInfo.InvariantCulture), s.Run("show"));
			s.Run("wait 2.5");
			// x 401 is one unit past world 1's line at 400.
			Car.transform.position = new Vector3(401, 0, -1.5f);
			Assert.Contains("sound _Game: win", s.Run("wait 2", "show"));

			s = Race(1, () => S.soundOn = false);
			Start(s);
			// With sound off, every printed sound line must be either the music line or end in
			// "muted".
			string[] sounds = s.Run("wait 1", "show").Split('\n').Where(line => line.StartsWith("sound ")).ToArray();
			Assert.All(sounds, line => Assert.Matches("^sound _Game: music$|, muted", line));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Theory]
		[InlineData(-51, 1)]
		[InlineData(-50, 2)]
		[InlineData(-15, 2)]
		[InlineData(-14, 3)]
		[InlineData(0, 3)]
		[InlineData(1, 4)]
		public void ShiftGrades(int rpmDifference, int grade)
		{
			// A fresh array keeps earlier grades out; SetGearsChanged stores its grade at the
			// index given as the second argument, here 2.
			S.gearChanged = new int[7];
			// The data maps the RPM difference to a grade: below -50 gives 1, -50 to -15 gives 2,
			// -14 to 0 gives 3, and above 0 gives 4.
			S.SetGearsChanged(rpmDifference, 2);
			Assert.Equal(grade, S.gearChanged[2]);
			// The HUD label index is one below the grade, so grade 4 sets lastLabel to 3.
			Assert.Equal(grade - 1, HudHandler.lastLabel);
		}

		[Fact]
		public void GearUpResetsTheRevsAndStopsAtTheTopGear()
		{
			// Car 9 has the 6 gears that the dealer shows (car 8 has 5).
			Race(1, () => { S.ownedCars[0] = (ArrayList)Variables.cars[8].Clone(); S.selectedCar = 8; });
			PlayerControl car = Car;
			car.started = true;
			// Setting started and RPM by hand lets GearUp run without a race.
			car.RPM = 560;
			car.GearUp();
			// A shift at 560 revs leaves 158, and gear goes from 0 to 1.
			Assert.Equal(158, car.RPM, 3);
			Assert.Equal(1, Gear(car));
			car.RPM = 100;
			car.GearUp();
			// At 100 revs the shift leaves 0 rather than a lower value.
			Assert.Equal(0, car.RPM);
			// Six more calls would reach gear 7, but the gear stops at 6.
			for (int i = 0; i < 6; i++) car.GearUp();
			Assert.Equal(6, Gear(car));
			// At the top gear PlayerGearUp refuses the shift.
			Assert.False(car.PlayerGearUp());
		}

		[Fact]
		public void LevelFinishedPaysPrizeShiftsReplayAndGasEverySecondWin()
		{
			Race(3);
			ResultsPopUp results = GameObject.Find("HUD Camera").transform.FindChild("_results").GetComponent<ResultsPopUp>();
			int money = S.money, gas = S.gas;
			// These grades pay 0 + 50 + 100 + 100 + 0 = 250 under the shift rule.
			S.gearChanged = new[] { 4, 2, 3, 3, 1, 0, 0 };
			results.LevelFinished(true);
			// A first win at level 3 pays the 1800 prize plus the 250 shift pay.
			Assert.Equal(money + 1800 + 250, S.money);
			Assert.Equal(1, S.levelsDone1[3]);
			// Gas is unchanged after the first win and rises by one after the second.
			Assert.Equal(gas, S.gas);
			results.LevelFinished(true);
			// The second win adds 700 more, a 450 prize plus the same 250, for 2050 + 700 = 2750
			// in all.
			Assert.Equal(money + 2050 + 450 + 250, S.money);
			Assert.True((bool)Field(results, "replayed"));
			Assert.Equal(gas + 1, S.gas);
			results.LevelFinished(false);
			// The loss that follows adds 700 again, raising the total from 2750 to 3450 above the
			// starting money.
			Assert.Equal(money + 2750 + 450 + 250, S.money);
		}

		[Theory]
		[InlineData(1, 400)]
		[InlineData(2, 500)]
		[InlineData(3, 600)]
		public void FinishLineByWorldAndATieIsALoss(int world, int line)
		{
			Session s = Race(1, () => S.worldNumber = world);
			Start(s);
			// The finish line's x depends on the world: 400, 500 and 600 for worlds 1 to 3.
			Assert.Equal(line, GameObject.Find("LinieDeFinish").transform.position.x);
			// Kinematic bodies keep physics from moving the cars away from the positions set
			// below.
			Car.rigidbody.isKinematic = Bot.rigidbody.isKinematic = true;
			Car.transform.position = Bot.transform.position = new Vector3(line, 0, 0);
			s.Run("wait 0.1");
			// Both cars exactly on the line do not yet count as finished.
			Assert.False(_Game.checkedForWin);
			Car.transform.position = Bot.transform.position = new Vector3(line + 1, 0, 0);
			// Both cars one unit past the line at the same moment is scored as a loss for the
			// player.
			Assert.Contains("text Title: YOU LOST", s.Run("wait 5", "show"));
		}

		[Theory]
		[InlineData(1, 1)]
		[InlineData(3, 23)]
		public void BotShiftVariationFollowsLevelPower(int world, int level)
		{
			Race(level, () => S.worldNumber = world);
			BotControl bot = Bot;
			// If power were 4, difficulty would be 0.6, giving low 22 and high 31.6.
			float difficulty = (10 - (float)Variables.GetLevelDetails(Variables.level.power)) / 10;
			float low = 10 + 20 * difficulty, high = 19 + 21 * difficulty;
			MethodInfo generate = typeof(BotControl).GetMethod("GenerateVariations", BindingFlags.NonPublic | BindingFlags.Instance);
			int negative = 0;
			for (int n = 0; n < 50; n++)
			{
				generate.Invoke(bot, null);
				int[] variation = (int[])Field(bot, "gearChangeVariation");
				for (int i = 0; i < 9; i++)
				{
					// The first four entries use full scale, then it falls by 0.1 per entry: i = 4
					// gives 0.5 and i = 8 gives 0.1.
					float scale = i > 3 ? (9 - i) * 0.1f : 1;
					// The lower bound truncates low, scales it, truncates again and subtracts 1;
					// for low 22 at i = 5 that is (int)8.8 - 1 = 7.
					Assert.InRange(Math.Abs(variation[i]), (int)((int)low * scale) - 1, high * scale);
					if (variation[i] < 0) negative++;
				}
			}
			// Of the 450 values drawn, between 50 and 200 must be negative, so both signs occur.
			Assert.InRange(negative, 50, 200);
		}
	}
}
