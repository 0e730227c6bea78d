/*
 * Xunit tests for the city map: level states, switching worlds, gas and refills, popups waiting
 * their turn, unlocking bosses, and replay prizes. OpenMap gives the player car 4
 * (Variables.cars[3], selectedCar 3), runs the setup, saves, and loads the map as if from the
 * garage. Reopen sets both screens to Garage before loading, so every reload rebuilds the level
 * states from S. Tests can therefore change S.levelsDone1 and call Reopen to see the effect.
 * Level(n) reads the LevelClicked component on world 1's LevelN object.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MapTests
	{
		/// <summary>A player who owns a car opens the map from the garage, after the setup given.</summary>
		static Session OpenMap(Action setup = null)
		{
			Session s = new Session();
			S.ownedCars.Add((ArrayList)Variables.cars[3].Clone());
			S.selectedCar = 3;
			if (setup != null) setup();
			S.Save();
			Reopen(s);
			return s;
		}

		static void Reopen(Session s)
		{
			S.currentScreen = S.lastScreen = S.screens.Garage;
			Engine.LoadScene("CitySelect-final");
			s.Run("wait 0.5");
		}

		static void FinishWorld1()
		{
			// The loop starts at 1, so index 0 keeps its value.
			for (int i = 1; i < S.levelsDone1.Length; i++) S.levelsDone1[i] = 1;
		}

		static LevelClicked Level(int n)
		{
			return GameObject.Find("World1").transform.FindChild("Level" + n).GetComponent<LevelClicked>();
		}

		[Fact]
		public void J18_LevelsShowTheirStateAndTheOpponent()
		{
			Session s = OpenMap();
			string map = s.Run("show");
			// With no level done, level 1 is selected, levels up to 5 are open and level 6 is
			// locked.
			Assert.Contains("label Selected: world 1 level 1: selected", map);
			Assert.Contains("label Open: world 1 level 5: open", map);
			Assert.Contains("label Lock: world 1 level 6: locked", map);
			Assert.Contains("label Gas: 5/5", map);
			string locked = s.Run("tap Level6", "wait 0.5", "show");
			Assert.Contains("label Locked: YOU NEED TO BEAT THE OTHER CREW AND THEIR BOSS", locked);
			Assert.DoesNotContain("RACE", locked);
			string open = s.Run("tap Level1", "wait 0.5", "show");
			Assert.Contains("label Name: BALDEV", open);
			Assert.Contains("label Crew: GANGES GANG", open);
			Assert.Contains("label Prize: 1300", open);
			Assert.Contains("label Difficulty: DIFFICULTY:  / EASY", open);
			Assert.Contains("label Performance: PERFORMANCE 115", open);
			Assert.Contains("label Label: RACE", open);
			// Tapping a name that is not on screen is reported in the output, not thrown.
			Assert.Contains("nothing named Level99 on screen", s.Run("tap Level99"));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J19_WorldButtonMovesTheMapThroughTheTransition()
		{
			Session s = OpenMap();
			// Tapping "2" sets the world at once. SecondaryCamera exists only during the
			// transition and is gone after 3 seconds.
			s.Run("tap Level1", "tap 2");
			Assert.Equal(2, S.worldNumber);
			Assert.True(GameObject.Find("SecondaryCamera") != null);
			string world2 = s.Run("wait 3", "show");
			Assert.Null(GameObject.Find("SecondaryCamera"));
			Assert.Contains("label Lock: world 2 level 0: locked", world2);
			Assert.Contains("label Lock: world 2 level 18: locked", world2);
			Assert.DoesNotContain("label Name:", world2);
			Assert.DoesNotContain("label Name:", s.Run("tap Level1", "wait 0.5", "show"));
			string world1 = s.Run("tap 1", "wait 3", "tap Level2", "wait 0.5", "show");
			Assert.Equal(1, S.worldNumber);
			Assert.Contains("label Name: FAIZ", world1);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J20_RefillThenRaceShowsTheBossStoryAndHoldsTime()
		{
			// Once world 1 is finished, gas is no longer refilled for free, so 0 stays 0.
			Session s = OpenMap(() => { FinishWorld1(); S.money = 12000; S.gas = 0; });
			Assert.Contains("label Gas: 0/5", s.Run("show"));
			Assert.Contains("label Message: YOU DON'T HAVE ANY GAS", s.Run("tap Level11", "wait 0.5", "tap RACE", "wait 1", "show"));
			Assert.Contains("label Message: ARE YOU SURE YOU WANT TO REFILL FOR 10.000 COINS?", s.Run("tap Yes", "wait 1", "show"));
			string refilled = s.Run("tap Yes", "wait 1", "show");
			Assert.Contains("label Gas: 5/5", refilled);
			// The refill costs 10000: 12000 - 10000 = 2000.
			Assert.Contains("label Money: 2,000", refilled);
			string race = s.Run("tap RACE", "wait 0.2", "show", "wait 1");
			// Starting the race uses one gas, taking 5 to 4.
			Assert.Equal(4, S.gas);
			Assert.Contains("text Name: ASHIM", race);
			Assert.Contains("text Message: Ashim is the limitless driver", race);
			Assert.Matches("scene World1-final|no scene named World1-final yet", race);
			// Time is held at timeScale 0 while the boss story shows, and is back at 1 four
			// seconds later.
			Assert.Equal(0, Time.timeScale);
			s.Run("wait 4");
			Assert.Equal(1, Time.timeScale);
			Assert.Null(GameObject.Find("LoadingManager"));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void APopUpAskedForWhileOneIsOpenWaitsAndLeavesTheOpenOnesButtons()
		{
			Session s = OpenMap(() => { FinishWorld1(); S.money = 12000; S.gas = 0; });
			s.Run("tap Level11", "wait 0.5", "tap RACE", "wait 1", "tap Yes", "wait 1");
			// Tapping RACE while the refill question is open leaves that question showing.
			// Answering Yes still refills, and only then does the waiting no-gas popup appear.
			Assert.Contains("label Message: ARE YOU SURE YOU WANT TO REFILL FOR 10.000 COINS?", s.Run("tap RACE", "show"));
			Assert.Contains("label Message: YOU DON'T HAVE ANY GAS", s.Run("tap Yes", "wait 1", "show"));
			Assert.Equal(5, S.gas);
			Assert.Equal(2000, S.money);
		}

		[Fact]
		public void LevelStatesFollowTheLevelsDone()
		{
			OpenMap(() => { S.levelsDone1[1] = S.levelsDone1[2] = 1; });
			Assert.True(Level(1).done && Level(2).done && Level(2).unlocked);
			// With levels 1 and 2 done, level 3 becomes current. Levels up to 5 are unlocked,
			// while level 6 stays locked with its lock object active.
			Assert.True(Level(3).isCurrent && Level(3).unlocked && !Level(3).done);
			Assert.False(Level(4).isCurrent);
			Assert.True(Level(5).unlocked);
			Assert.False(Level(6).unlocked);
			Assert.True(Level(6).lockedTransf.activeSelf);
			Assert.False(Level(0).done);
		}

		[Fact]
		public void BossesUnlockOnlyWhenTheirCrewIsBeaten()
		{
			Session s = OpenMap(() => { for (int i = 1; i <= 4; i++) S.levelsDone1[i] = 1; });
			Assert.False(Level(11).unlocked);
			// With levels 1 to 4 done, lockedBossNumber is 1 for level 11 and 0 for level 13.
			Assert.Equal(1, Level(11).lockedBossNumber);
			Assert.Equal(0, Level(13).lockedBossNumber);
			// Beating level 5 unlocks level 11, a boss, but not level 6 or level 12.
			S.levelsDone1[5] = 1;
			Reopen(s);
			Assert.True(Level(11).unlocked && Level(11).isBoss);
			Assert.False(Level(6).unlocked || Level(12).unlocked);
			// Levels 6 to 11 done unlock level 12. Level 13 needs level 12 itself to be done.
			for (int i = 6; i <= 11; i++) S.levelsDone1[i] = 1;
			Reopen(s);
			Assert.True(Level(12).unlocked);
			Assert.False(Level(13).unlocked);
			S.levelsDone1[12] = 1;
			Reopen(s);
			Assert.True(Level(13).unlocked);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void GasIsFreeUntilWorld1IsFinishedThenKeptAndTheShopLocksNothing()
		{
			Session s = OpenMap();
			S.gas = 0;
			Reopen(s);
			// Before world 1 is finished, reopening the map refills the gas to 5, and racing level
			// 1 uses none.
			Assert.Equal(5, S.gas);
			s.Run("tap Level1", "tap Level1", "wait 1");
			Assert.Equal(5, S.gas);

			s = OpenMap(() => { FinishWorld1(); S.money = 9999; });
			S.gas = 2;
			Reopen(s);
			Assert.Equal(2, S.gas);
			s.Run("tap Level1", "tap Level1", "wait 1");
			// Once world 1 is finished, the gas is kept at 2 and a race uses one of it.
			Assert.Equal(1, S.gas);

			s = OpenMap(() => { FinishWorld1(); S.money = 9999; S.gas = 0; });
			// 9999 coins are short of the 10000 refill, so the popup says so, its button reads
			// SHOP, and the coins are untouched.
			string poor = s.Run("tap Level1", "tap RACE", "wait 1", "tap Yes", "wait 1", "tap Yes", "wait 1.5", "show");
			Assert.Contains("label Message: YOU DON'T HAVE ENOUGH COINS", poor);
			Assert.Contains("label Label: SHOP", poor);
			Assert.Equal(9999, S.money);
			// Tapping Yes on that popup loads no scene and leaves the map open.
			Assert.DoesNotContain("scene", s.Run("tap Yes", "wait 1"));
			Assert.Equal("CitySelect-final", Engine.Scene);
			Assert.Contains("scene Garage-final", s.Run("tap GARAGE", "wait 1"));
			s = s.Restart();
			// The empty gas was saved and is still 0 after Restart.
			Assert.Equal(0, S.gas);
		}

		[Fact]
		public void ReplayPaysAQuarterOfThePrize()
		{
			new Session();
			S.currentLevel = 10;
			Assert.Equal(3200, Variables.GetLevelDetails(Variables.level.prize));
			S.levelsDone1[10] = 1;
			// Level 10 pays 3200 the first time. Once it is done, it pays a quarter of that, 800.
			Assert.Equal(800, Variables.GetLevelDetails(Variables.level.prize));
			S.introPoint = 1;
			// introPoint 1 pays the full 3200 again, even though level 10 is marked done.
			Assert.Equal(3200, Variables.GetLevelDetails(Variables.level.prize));
			S.introPoint = 2;
			S.currentLevel = 0;
			S.levelsDone1[0] = 1;
			Assert.Equal(1200, Variables.GetLevelDetails(Variables.level.prize));
		}
	}
}
