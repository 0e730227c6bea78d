/*
 * Xunit tests for the garage that fit parts, buy upgrades, recolour the car, switch cars and leave
 * the garage, each checked through the Session's text output and the shared state in S. Open gives
 * the player the listed cars and coins, saves them and taps Play. Because a car is owned, Play
 * leads to the garage. Some tests call Purchases methods directly through Buy, the component on
 * _Scripts, after setting the Garage static fields (currentCateg, currentSpoiler, currentWheels)
 * that those methods read. Tests that call Restart check that bought parts and colours survive the
 * save.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The garage's jobs (J12 in the garage, J13 to J17) and the Purchases rules they rest on.</summary>
	public class GarageTests
	{
		/// <summary>Starts with those cars owned (the first selected) and that many coins, saved, and opens the garage with Play.</summary>
		static Session Open(int money, params int[] cars)
		{
			Session s = new Session();
			foreach (int car in cars) S.ownedCars.Add((ArrayList)Variables.cars[car - 1].Clone());
			// selectedCar is a catalogue index, so it is the first car's number minus one. With
			// cars 4 and 1, car 4 is the one selected.
			S.selectedCar = cars[0] - 1;
			S.money = money;
			S.Save();
			Assert.Contains("scene Garage-final", s.Run("wait 7", "tap Play", "wait 1"));
			return s;
		}

		static Purchases Buy() { return GameObject.Find("_Scripts").GetComponent<Purchases>(); }

		/// <summary>
		/// The shown car model is the first child of bodyIn.
		/// </summary>
		static Transform Car() { return GameObject.Find("bodyIn").transform.GetChild(0); }

		/// <summary>
		/// Parses everything after "turn " in invariant culture, e.g. "view: tilt 0.0, turn 35.5"
		/// gives 35.5.
		/// </summary>
		static float Turn(string view) { return float.Parse(view.Substring(view.IndexOf("turn ") + 5), System.Globalization.CultureInfo.InvariantCulture); }

		[Fact]
		public void J12_ADragTurnsTheViewAndATapHidesAndBringsBackTheInterface()
		{
			Session s = Open(20000, 4);
			string before = Session.Line(s.Run("wait 2", "show"), "view: ");
			string after = Session.Line(s.Run("drag 400 360 900 360", "show"), "view: ");
			// The first 16 characters are "view: tilt 0.0, ". Comparing them shows that the drag
			// changed only the turn.
			Assert.Equal(before.Substring(0, 16), after.Substring(0, 16));
			// Repeat(d + 180, 360) - 180 folds the change into -180..180, so a wrap counts the
			// short way. From 350 to 10: -340 + 180 = -160, Repeat gives 200, and minus 180 gives
			// 20, which would fail the test.
			Assert.True(Mathf.Abs(Mathf.Repeat(Turn(after) - Turn(before) + 180, 360) - 180) > 20);
			// The zero-length drag is a tap that hides the interface, so tapping Item4 afterwards
			// opens no part panel.
			string shown = s.Run("wait 1", "drag 640 360 640 360", "wait 1.5", "tap Item4", "wait 3", "show");
			Assert.DoesNotContain("label Cash", shown);
			Assert.DoesNotContain("PartPanel", shown);
			Assert.Contains("label Cash: 20,000", s.Run("drag 640 360 640 360", "wait 1.5", "show"));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J13_APartIsFittedBoughtOnceAndKeptAndTooFewCoinsSaySo()
		{
			Session s = Open(1500, 4);
			string shown = s.Run("tap Item4", "wait 3", "show");
			Assert.Contains("open panel PartPanel", shown);
			Assert.Contains("label Item2: 903", shown);
			// Choosing a part only previews it on the car: the second child under Eleron becomes
			// active.
			s.Run("tap PartList/Item2", "wait 1");
			Assert.True(Car().Find("Eleron").GetChild(0).GetChild(1).gameObject.activeSelf);
			shown = s.Run("tap BUY", "wait 1", "show");
			Assert.Contains("label Message: ARE YOU SURE YOU WANT TO BUY THIS SPOILER FOR [ffb400]903[-] COINS? / IT WILL INCREASE PERFORMANCE FROM [1df800]173[-] TO [ffb400]176[-].", shown);
			shown = s.Run("tap Yes", "wait 1", "show");
			// 1500 - 903 = 597 coins left.
			Assert.Contains("label Cash: 597", shown);
			Assert.Contains("label Owned: OWNED", shown);
			Assert.Contains("label Performance: 176", shown);
			Assert.Contains("label Message: YOU ALREADY OWN THIS SPOILER.", s.Run("tap BUY", "wait 1", "show"));
			shown = s.Run("tap Yes", "wait 1", "tap PartList/Item1", "wait 1", "tap BUY", "wait 1", "show");
			// 695 is more than the 597 left, so the purchase is refused.
			Assert.Contains("label Message: YOU DON'T HAVE ENOUGH COINS / IT COSTS [ffb400]695 COINS[-] AND YOU ONLY HAVE [ed1010]597 COINS[-].", shown);
			Assert.Equal(0, s.Runner.Exceptions);

			s.Restart();
			Assert.Equal(597, S.money);
			// After Restart the saved spoiler entry is the byte list {2, 0}, with part 2 bought.
			Assert.Equal(new byte[] { 2, 0 }, (byte[])S.ownedCars[0][(int)S.car.spoiler]);
		}

		[Fact]
		public void J14_AnUpgradeAsksTakesTheCoinsRaisesThePerformanceAndIsMarked()
		{
			Session s = Open(3000, 4);
			string shown = s.Run("tap Item8", "wait 1", "show");
			Assert.Contains("label Message: ARE YOU SURE YOU WANT TO BUY THIS ENGINE FOR [ffb400]2237[-] COINS? / IT WILL INCREASE PERFORMANCE FROM [1df800]173[-] TO [ffb400]181[-].", shown);
			shown = s.Run("tap Yes", "wait 2", "show");
			// 3000 - 2237 = 763 coins left, and the engine property rises to 1.
			Assert.Contains("label Cash: 763", shown);
			Assert.Contains("label Performance: 181", shown);
			Assert.Contains("label Item8: ENGINE\nlabel Owned: OWNED", shown);
			Assert.Equal(1, (int)S.getCarProperty(S.car.engine));
			// Tapping an upgrade that is already bought asks nothing.
			Assert.DoesNotContain("open popup", s.Run("tap Item8", "wait 1", "show"));
			shown = s.Run("tap Item9", "wait 1", "show");
			// The next upgrade costs 1793, more than the 763 left.
			Assert.Contains("label Message: YOU DON'T HAVE ENOUGH COINS / IT COSTS [ffb400]1793 COINS[-] AND YOU ONLY HAVE [ed1010]763 COINS[-].", shown);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J15_SwatchesRecolourBodyBrakesAndWheelsAndAreSaved()
		{
			Session s = Open(20000, 4);
			Assert.Contains("colour body: #0C76F0", s.Run("tap Item6", "wait 3", "tap Colors/Item3", "wait 1", "show"));
			Assert.Contains("colour brakes: #808080", s.Run("tap Item7", "wait 3", "tap Colors/Item5", "wait 1", "show"));
			Assert.Contains("colour wheels: #36893A", s.Run("tap Item2", "wait 3", "tap Colors/Item4", "wait 1", "show"));
			Assert.Equal(0, s.Runner.Exceptions);

			s.Restart();
			// Swatch ItemN is saved as index N - 1: Item3 gives 2, Item5 gives 4 and Item4 gives
			// 3.
			Assert.Equal(2, (int)S.ownedCars[0][(int)S.car.carColor]);
			Assert.Equal(4, (int)S.ownedCars[0][(int)S.car.brakeColor]);
			Assert.Equal(3, (int)S.ownedCars[0][(int)S.car.wheelColor]);
		}

		[Fact]
		public void J16_TheDropDownListsTheOwnedCarsAndShowsTheChosenOne()
		{
			// Cars are listed in the order they were owned, and the counter shows the chosen car's
			// place among them.
			Session s = Open(20000, 4, 1);
			Assert.Contains("label Counter: 1/2", s.Run("show"));
			Assert.Contains("open list Cars: Ride#4, Ride#1", s.Run("tap Cars", "show"));
			string shown = s.Run("tap Ride#1", "wait 2", "show");
			Assert.Contains("label Counter: 2/2", shown);
			Assert.Contains("label Performance: 131", shown);
			Assert.Equal("Masina_1", Car().name);
			Assert.Equal(0, S.selectedCar);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J17_RaceDealerAndBackLeaveTheGarage()
		{
			Session s = Open(20000, 4);
			Assert.Contains("CitySelect-final", s.Run("tap RACE", "wait 1.5"));
			// S.ChangeScreen is called directly to return to the garage between the checks.
			S.ChangeScreen(S.screens.Garage);
			s.Run("wait 1");
			Assert.Contains("scene Dealer-final", s.Run("tap DEALER", "wait 0.5"));
			S.ChangeScreen(S.screens.Garage);
			s.Run("wait 1");
			Assert.Contains("scene TitleScreen-final", s.Run("tap Back", "wait 0.5"));
		}

		[Fact]
		public void AStickerCostsItsListedPriceAndASwitchedCarPricesWithItsOwnParts()
		{
			Session s = Open(20000, 2, 1);
			Assert.Contains("label Item5: 67", s.Run("tap Item5", "wait 3", "show"));
			string shown = s.Run("tap PartList/Item5", "wait 1", "tap BUY", "wait 1", "show");
			Assert.Contains("STICKERS FOR [ffb400]67[-] COINS? / IT WILL NOT INCREASE PERFORMANCE.", shown);
			// 20000 - 67 = 19933.
			Assert.Contains("label Cash: 19,933", s.Run("tap Yes", "wait 1", "show"));

			// After switching to car 1, the vent is priced at 250 and the performance is worked
			// out from car 1's own parts.
			s.Run("tap Cars", "tap Ride#1", "wait 2", "tap Item3", "wait 3", "tap PartList/Item2", "wait 1");
			Assert.Contains("VENT FOR [ffb400]250[-] COINS? / IT WILL INCREASE PERFORMANCE FROM [1df800]131[-] TO [ffb400]132[-].", s.Run("tap BUY", "wait 1", "show"));
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void GetPriceRisesThirteenPercentPerCar()
		{
			new Session();
			Garage.currentCateg = 4;
			S.selectedCar = 0;
			// Category 4 costs 500 for index 0. Index 2 adds 2 × 13% of 500 = 130, giving 630, so
			// the rise is linear, not compounded.
			Assert.Equal(500, Purchases.GetPrice(1));
			S.selectedCar = 2;
			Assert.Equal(630, Purchases.GetPrice(1));
		}

		[Fact]
		public void UpdatePowerCountsThePreviewedPartOnlyWhenAsked()
		{
			Open(20000, 4);
			Garage.currentWheels = 6; // shown, while wheel 4 is fitted
			Garage.currentSpoiler = 2;
			// Power is 1.7 plus 0.00005 per point. With no part named, the fitted wheel's 720
			// counts. Naming jante swaps in the previewed wheel's 820, naming spoiler adds the
			// previewed spoiler's 650, and naming engine adds 1610.
			Assert.Equal(1.7f + 720 * 0.00005f, Buy().UpdatePower(), 4);
			Assert.Equal(1.7f + 820 * 0.00005f, Buy().UpdatePower(S.car.jante), 4);
			Assert.Equal(1.7f + 720 * 0.00005f + 650 * 0.00005f, Buy().UpdatePower(S.car.spoiler), 4);
			Assert.Equal(1.7f + 720 * 0.00005f + 1610 * 0.00005f, Buy().UpdatePower(S.car.engine), 4);
		}

		[Fact]
		public void BoughtPartsGoFirstAndAnOwnedOneIsMovedFirst()
		{
			Open(20000, 4);
			Garage.currentCateg = 4;
			Garage.currentSpoiler = 3;
			Buy().BuySpoiler();
			Garage.currentSpoiler = 5;
			Buy().BuySpoiler();
			// Buying 3 and then 5 gives {5, 3, 0}: the newest bought part goes first.
			Assert.Equal(new byte[] { 5, 3, 0 }, (byte[])S.getCarProperty(S.car.spoiler));
			Assert.True(Buy().CheckIfAlreadyOwned(S.car.spoiler, 3));
			// Checking an owned part also moves it to the front.
			Assert.Equal(new byte[] { 3, 5, 0 }, (byte[])S.getCarProperty(S.car.spoiler));
			Assert.False(Buy().CheckIfAlreadyOwned(S.car.spoiler, 7));
		}

		[Fact]
		public void SellCarPaysBackThePriceWithWhatWasSpentOnIt()
		{
			Open(20000, 1, 4);
			Garage.currentCateg = 4;
			Garage.currentSpoiler = 2;
			Buy().BuySpoiler();
			// Spoiler 2 costs 650 here.
			Assert.Equal(20000 - 650, S.money);
			Purchases.SellCar();
			// Selling car 1 returns its 24400 plus the 650 spent on it: 19350 + 25050 = 44400,
			// which is 20000 + 24400.
			Assert.Equal(20000 + 24400, S.money);
			// Car 4 is left as the only car, now in the first place.
			Assert.Equal(4, (int)S.ownedCars[0][(int)S.car.carNumber]);
			Assert.Single(S.ownedCars);
		}
	}
}
