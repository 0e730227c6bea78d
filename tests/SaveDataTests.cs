/*
 * Checks the saved defaults and their "dflt_" copies on a first start, that changed progress reads
 * back after Restart, and that ResetToDefault restores the defaults but keeps the sound, music and
 * purchase flags.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The save data every job rests on: S, SaveData and PlayerPrefsX over the file-kept PlayerPrefs.</summary>
	public class SaveDataTests
	{
		[Fact]
		public void FirstStartStoresTheDefaultsAndTheirCopies()
		{
			Session s = new Session();
			// The first start stores money 26500 both under its own key and under the "dflt_"
			// copy.
			Assert.Equal(26500, PlayerPrefs.GetInt("money"));
			Assert.Equal(26500, PlayerPrefs.GetInt("dflt_money"));
			Assert.Equal(1, PlayerPrefs.GetInt("dflt_musicOn"));
			// The default levelsDone1 has 14 entries.
			Assert.Equal(14, PlayerPrefsX.GetByteArray("dflt_levelsDone1").Length);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void ChangedProgressReadsBackInAFreshLoad()
		{
			Session s = new Session();
			ArrayList car = (ArrayList)Variables.cars[2].Clone();
			// The spoiler entry is a byte pair, which must come back unchanged after the reload.
			car[(int)S.car.spoiler] = new byte[] { 3, 1 };
			S.ownedCars.Add(car);
			S.money = 1234;
			S.levelsDone1[0] = 1;
			S.Save();

			s.Restart();
			Assert.Equal(1234, S.money);
			Assert.Single(S.ownedCars);
			// Variables.cars[2] holds car number 3.
			Assert.Equal(3, (int)S.ownedCars[0][(int)S.car.carNumber]);
			Assert.Equal(new byte[] { 3, 1 }, (byte[])S.ownedCars[0][(int)S.car.spoiler]);
			// The power value reads back as the float 1.47.
			Assert.Equal(1.47f, (float)S.ownedCars[0][(int)S.car.power]);
			Assert.Equal(1, S.levelsDone1[0]);
		}

		[Fact]
		public void ResetBringsTheDefaultsBackAndKeepsSoundMusicAndPurchases()
		{
			Session s = new Session();
			S.ownedCars.Add((ArrayList)Variables.cars[0].Clone());
			S.money = 5;
			S.musicOn = false;
			S.soundOn = false;
			S.hasBoughtSomething = true;
			S.Save();

			// The reset happens before the Restart, so the reload sees the reset data.
			S.ResetToDefault();
			s.Restart();
			Assert.Equal(26500, S.money);
			Assert.Empty(S.ownedCars);
			Assert.False(S.musicOn);
			Assert.False(S.soundOn);
			Assert.True(S.hasBoughtSomething);
		}
	}
}
