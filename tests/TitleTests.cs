/*
 * Drives the title screen through a Session and checks what it prints and saves: the intro
 * buttons, Play's choice between the dealer and the garage, options and reset, the daily bonus,
 * the exit prompt, the device quality check and the music. LastStartDaysAgo rewrites the stored
 * last-start time, so a Restart that follows sees an earlier start. Most checks restart with the
 * same prefs file to prove that a change was saved.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The title screen's jobs (J1 to J8, title part) and the rules they rest on.</summary>
	public class TitleTests
	{
		/// <summary>Moves the last start back by that many days, in the form ReplayBonusManager stores it.</summary>
		static void LastStartDaysAgo(int days)
		{
			// Stores the time as DateTime.ToBinary text under "sysString"; one day gives the same
			// time of day yesterday.
			PlayerPrefs.SetString("sysString", DateTime.Now.AddDays(-days).ToBinary().ToString());
		}

		/// <summary>
		/// Pressing and releasing Esc, then waiting a second, lets the closing or prompt finish
		/// before the print.
		/// </summary>
		static string Escape(Session s) { return s.Run("press Esc", "release Esc", "wait 1", "show"); }

		static AudioSource Music() { return GameObject.Find("_Game").GetComponent<AudioSource>(); }

		[Fact]
		public void J1_FirstStartWritesDefaultsAndProgressSurvivesARestart()
		{
			Session s = new Session();
			Assert.Equal(26500, PlayerPrefs.GetInt("money"));
			S.money = 1000;
			S.ownedCars.Add((ArrayList)Variables.cars[3].Clone());
			S.levelsDone1[0] = 1;
			S.Save();

			// The restart reads the same prefs file, so the title scene loads again with the saved
			// progress.
			s = s.Restart();
			Assert.Contains("scene TitleScreen-final", s.All);
			Assert.Equal(1000, S.money);
			// Variables.cars[3] carries car number 4.
			Assert.Equal(4, (int)S.ownedCars.Single()[(int)S.car.carNumber]);
			Assert.Equal(1, S.levelsDone1[0]);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J2_ButtonsComeInAndPlayOpensDealerOrGarage()
		{
			Session s = new Session();
			Transform play = GameObject.Find("Play").transform;
			// Play is tapped while the buttons are still coming in, so it does not open the
			// dealer.
			Assert.DoesNotContain("scene Dealer-final", s.Run("tap Play", "wait 2"));
			Assert.Equal(-370, play.localPosition.y);
			s.Run("wait 2.5");
			// After the intro, Play sits at y -277 and the logo at 289.
			Assert.Equal(-277, play.localPosition.y);
			Assert.Equal(289, GameObject.Find("Logo").transform.localPosition.y);
			Assert.Equal(0, s.Runner.Exceptions);
			// With no car owned, Play opens the dealer; the second session owns one and opens the
			// garage.
			Assert.Contains("scene Dealer-final", s.Run("tap Play"));

			s = new Session();
			S.ownedCars.Add((ArrayList)Variables.cars[3].Clone());
			Assert.Contains("scene Garage-final", s.Run("wait 1.5", "tap Play"));
		}

		[Fact]
		public void J3_OptionsToggleAndSaveAndResetKeepsSoundAndMusic()
		{
			Session s = new Session();
			string shown = s.Run("tap Options", "wait 1", "show");
			Assert.Contains("open panel OptionsPanel", shown);
			Assert.Contains("label SoundToggle: SOUND: ON", shown);
			shown = s.Run("tap SoundToggle", "tap MusicToggle", "tap QualityToggle", "show");
			Assert.Contains("label SoundToggle: SOUND: OFF", shown);
			Assert.Contains("label MusicToggle: MUSIC: OFF", shown);
			Assert.Contains("label QualityToggle: QUALITY: LOW", shown);
			// Each toggle is written to PlayerPrefs right away, without a call to S.Save.
			Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
			Assert.Equal(0, PlayerPrefs.GetInt("qualityHigh"));

			S.money = 5;
			S.Save();
			Assert.Contains("label Message: ARE YOU SURE YOU WANT TO RESET THE PROGRESS?", s.Run("tap Reset", "show"));
			s.Run("tap Yes");
			// Yes restores the default money but leaves sound and music off.
			Assert.Equal(26500, S.money);
			Assert.False(S.soundOn);
			Assert.False(S.musicOn);
			Assert.DoesNotContain("open panel OptionsPanel", s.Run("tap Close", "wait 1", "show"));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J4_NextDayStartShowsTheBonusAndAddsItsCoins()
		{
			Session s = new Session();
			s.Run("wait 3");
			// Waiting first lets the stored start time be written before it is moved back a day.
			LastStartDaysAgo(1);

			s = s.Restart();
			string shown = s.Run("wait 3", "show");
			Assert.Contains("open panel BonusPanel", shown);
			// The bonus panel shows labels for days 1 to 5.
			for (int day = 1; day <= 5; day++) Assert.Contains("label Day: DAY#" + day, shown);
			// The next-day bonus adds 1100 coins, and the new total is saved as well.
			Assert.Equal(26500 + 1100, S.money);
			Assert.Equal(26500 + 1100, PlayerPrefs.GetInt("money"));

			Assert.DoesNotContain("open panel BonusPanel", s.Run("tap Close", "wait 1", "show"));
			Assert.Equal(-277, GameObject.Find("Play").transform.localPosition.y);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J5_EscapeAsksAndYesQuits()
		{
			Session s = new Session();
			s.Run("wait 3");
			Assert.Contains("label Message: ARE YOU SURE YOU WANT TO EXIT?", Escape(s));
			Assert.Contains("quit", s.Run("tap Yes"));
			// The runner records the quit.
			Assert.True(s.Runner.Quit);
		}

		[Fact]
		public void J6_MoreGamesHandsItsAddressToThePage()
		{
			Session s = new Session();
			Assert.Contains("page parent.location.href='http://www.more-games.example/?utm_source=&utm_medium=more-games", s.Run("tap MoreGames"));
		}

		[Fact]
		public void J7_DeviceCheckTimesFramesAndSavesTheQuality()
		{
			Session s = new Session();
			// Quality is stored as low before the restart, so the device check must raise it.
			S.qualityHigh = false;
			S.Save();

			s = s.Restart();
			Assert.False(S.qualityHigh);
			// Within two seconds the check prints an "HQ:" analytics line, sets quality high and
			// saves it.
			Assert.Contains("analytics HQ:", s.Run("wait 2"));
			Assert.True(S.qualityHigh);
			Assert.Equal(1, PlayerPrefs.GetInt("qualityHigh"));
		}

		[Fact]
		public void J8_MusicPlaysFromTheStartAndMusicOffMutesIt()
		{
			Session s = new Session();
			string shown = s.Run("show");
			Assert.Contains("sound _Game: music", shown);
			Assert.DoesNotContain("muted", shown);
			Assert.Contains("sound _Game: music, muted", s.Run("tap Options", "tap MusicToggle", "show"));
			shown = s.Run("tap MusicToggle", "show");
			Assert.Contains("sound _Game: music", shown);
			Assert.DoesNotContain("muted", shown);

			// Sounds are muted as their objects wake; the music is toned down on the way out.
			s.Run("tap SoundToggle");
			s = s.Restart();
			// With sound off, the UI Root audio is already muted after the restart.
			Assert.True(GameObject.Find("UI Root").GetComponent<AudioSource>().mute);
			s.Run("wait 1.5", "tap Play", "wait 6");
			// After Play and six seconds the music volume is 0.4.
			Assert.Equal(0.4f, Music().volume, 3);
		}

		[Fact]
		public void ReplayBonusCountsConsecutiveDays()
		{
			// The runner is not started, so the title code never calls GetTimeDifference itself
			// and each call here is the only one.
			new Session(start: false);
			// With no stored time it returns "-1"; a second call on the same day returns ":0", a
			// colon and the count.
			Assert.Equal("-1", ReplayBonusManager.GetTimeDifference());
			Assert.Equal(":0", ReplayBonusManager.GetTimeDifference());
			LastStartDaysAgo(1);
			Assert.Equal("1", ReplayBonusManager.GetTimeDifference());
			Assert.Equal(":1", ReplayBonusManager.GetTimeDifference());
			LastStartDaysAgo(1);
			// A start one day after the last one raises the count from 1 to 2.
			Assert.Equal("2", ReplayBonusManager.GetTimeDifference());
			PlayerPrefs.SetString("sysString", DateTime.Today.AddTicks(-1).ToBinary().ToString()); // yesterday, under a day ago
			Assert.Equal("3", ReplayBonusManager.GetTimeDifference());
			LastStartDaysAgo(3);
			// A gap of three days sets the count back to "0".
			Assert.Equal("0", ReplayBonusManager.GetTimeDifference());
		}

		[Fact]
		public void SameDayStartShowsTheBonusWithoutCoins()
		{
			Session s = new Session();
			s.Run("wait 3");
			s = s.Restart();
			// A second start on the same day shows the bonus panel but adds no coins.
			Assert.Contains("open panel BonusPanel", s.Run("wait 3", "show"));
			Assert.Equal(26500, S.money);
		}

		[Fact]
		public void EscapeClosesBonusThenPopupThenOptionsThenAsks()
		{
			Session s = new Session();
			Assert.DoesNotContain("open popup", Escape(s));
			s.Run("wait 2", "tap Options", "tap Reset");
			// Opening the bonus on top of the reset popup sets up the full stack for Esc to
			// unwind.
			Engine.Objects.First(o => o.name == "BonusPanel").GetComponent<Bonus>().Show(2);
			Assert.Contains("open panel BonusPanel", s.Run("wait 1", "show"));

			// Each Esc closes one layer: first the bonus, then the popup, then the options, and
			// only then the exit question.
			string shown = Escape(s);
			Assert.DoesNotContain("open panel BonusPanel", shown);
			Assert.Contains("RESET THE PROGRESS?", shown);
			shown = Escape(s);
			Assert.DoesNotContain("open popup", shown);
			Assert.Contains("open panel OptionsPanel", shown);
			Assert.DoesNotContain("open panel OptionsPanel", Escape(s));
			Assert.Contains("ARE YOU SURE YOU WANT TO EXIT?", Escape(s));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void DeviceCheckKeepsAQualityChosenByHand()
		{
			Session s = new Session();
			string shown = s.Run("tap Options", "tap QualityToggle", "wait 2", "show");
			// Choosing the quality by hand keeps the device check from running, so no "Q:" line
			// appears and LOW stays after the restart.
			Assert.DoesNotContain("Q:", shown);
			Assert.Contains("QUALITY: LOW", shown);

			s = s.Restart();
			Assert.DoesNotContain("Q:", s.Run("wait 2"));
			Assert.False(S.qualityHigh);
		}
	}
}
