/*
 * Xunit tests for the car dealer, driven by a Session that runs scripted "wait", "tap", "drag" and
 * "show" commands and returns what happened as text. Each test checks that text along with the
 * game's shared state in S: money, owned cars, selection and unlocked cars. OpenDealer reaches the
 * dealer through the title screen. Open reloads the dealer scene directly, and Own adds catalogue
 * cars to S.ownedCars. Any setup must run after the new Session and before S.Save and the Play
 * tap, so the changed state is saved before the game moves on.
 */
using System.Collections;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DealerTests
	{
		/// <summary>Starts, applies the setup (saved), and opens the dealer with Play on the title (no car owned).</summary>
		static Session OpenDealer(System.Action setup = null)
		{
			Session s = new Session();
			if (setup != null) setup();
			S.Save();
			// About seven seconds pass before Play is tapped. With no car owned, Play leads to the
			// dealer, and the assertion fails the test otherwise.
			Assert.Contains("scene Dealer-final", s.Run("wait 7", "tap Play", "wait 0.5"));
			return s;
		}

		/// <summary>Opens the dealer again as S.ChangeScreen would (e.g. DEALER in the garage).</summary>
		static void Open(Session s)
		{
			// The scene is loaded without going through S.ChangeScreen, so lastScreen has to be
			// copied by hand before the load.
			S.lastScreen = S.currentScreen;
			Engine.LoadScene("Dealer-final");
			s.Run("wait 0.5");
		}

		static void Own(int car)
		{
			// Cars are numbered from 1 while Variables.cars is indexed from 0, so car 2 is
			// Variables.cars[1]. Adding a shallow clone means that replacing entries in the owned
			// list leaves the catalogue list as it was.
			S.ownedCars.Add((ArrayList)Variables.cars[car - 1].Clone());
		}

		[Fact]
		public void J9_BrowseShowsTheCarAndLockedCarsCannotBeBought()
		{
			// With 100000 coins, price is never the reason a purchase fails in this test.
			Session s = OpenDealer(() => S.money = 100000);
			string shown = s.Run("show");
			Assert.Contains("scene Dealer-final", s.All);
			Assert.Contains("label Price: 26000", shown);
			Assert.Contains("label Engine: 3.7L V6", shown);
			Assert.Contains("label Label: BUY", shown);
			shown = s.Run("tap Car1", "wait 2.5", "show");
			Assert.Contains("label Price: 24400", shown);
			Assert.Contains("label Torque: 235", shown);
			Assert.Contains("label Horsepower: 205", shown);
			Assert.Contains("label Gears: 5", shown);
			Assert.Equal("Masina_1", GameObject.Find("bodyIn").transform.GetChild(0).name);
			s.Run("tap DownArrow", "wait 2");
			// One scroll down moves CarList to y 383.
			Assert.Equal(383, (int)GameObject.Find("CarList").transform.localPosition.y);
			// Only 4 cars are unlocked by default (see the theory's first row), so car 10 is
			// locked: BUY shows its price but leaves the owned list and the coins untouched.
			s.Run("tap Car10", "wait 2.5", "tap BUY", "wait 1");
			Assert.Contains("label Price: 55500", s.Run("show"));
			Assert.Empty(S.ownedCars);
			Assert.Equal(100000, S.money);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J10_BuyTakesThePriceTooFewCoinsSaysSoAndSellPaysBack()
		{
			Session s = OpenDealer();
			string shown = s.Run("tap BUY", "wait 0.1");
			Assert.Contains("analytics BuyCar", shown);
			Assert.Contains("Garage-final", shown);
			// The dealer opens on car 4, whose price is 26000 (the sale below pays that back). The
			// default 26500 coins therefore leave 500.
			Assert.Equal(500, S.money);
			Assert.True(Dealer.CheckIfAlreadyOwned());
			Open(s);
			shown = s.Run("show");
			Assert.Contains("label Label: SELL", shown);
			Assert.Contains("label Owned: OWNED", shown);
			shown = s.Run("tap Car1", "wait 2.5", "tap BUY", "wait 1", "show");
			Assert.Contains("YOU DON'T HAVE ENOUGH COINS / IT COSTS [ffba00]24400 COINS[-] AND YOU ONLY HAVE [ed1010]500[-].", shown);
			shown = s.Run("tap Yes", "wait 1", "tap Car4", "wait 2.5", "tap BUY", "wait 1", "show");
			Assert.Contains("label Message: Are you sure you want to sell this car for 26000 COINS?", shown);
			shown = s.Run("tap Yes", "wait 1", "show");
			Assert.DoesNotContain("open popup", shown);
			Assert.DoesNotContain("OWNED", shown);
			Assert.Contains("label Label: BUY", shown);
			// Selling pays the full price back: 500 + 26000 = 26500, shown with a thousands
			// separator.
			Assert.Contains("label Cash: 26,500", shown);
			Assert.Empty(S.ownedCars);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void J11_GarageNeedsACarAndBackReturnsToTheTitle()
		{
			Session s = OpenDealer();
			Assert.Contains("label Message: YOU HAVE TO BUY A CAR", s.Run("tap GARAGE", "wait 1", "show"));
			Assert.Contains("scene TitleScreen-final", s.Run("tap Yes", "wait 1", "tap Back", "wait 0.1"));
			Own(2);
			Open(s);
			Assert.Contains("Garage-final", s.Run("tap GARAGE", "wait 0.1"));
			// selectedCar holds the catalogue index (car number minus one), so owning only car 2
			// gives 1.
			Assert.Equal(1, S.selectedCar);
		}

		[Fact]
		public void J12_DragTurnsTheViewAndATapHidesTheInterface()
		{
			Session s = OpenDealer();
			Assert.Contains("view: tilt 0.0, turn 0.0", s.Run("show"));
			string turned = Session.Line(s.Run("drag 500 360 800 360", "wait 3", "show"), "view: ");
			Assert.StartsWith("view: tilt 0.0, turn ", turned);
			Assert.NotEqual("view: tilt 0.0, turn 0.0", turned);
			// Zero-length drags act as taps. A tap hides the interface but leaves the view's turn
			// as it was.
			string shown = s.Run("drag 100 100 100 100", "drag 640 360 640 360", "wait 1.2", "show");
			Assert.DoesNotContain("label Cash", shown);
			Assert.Equal(turned, Session.Line(shown, "view: "));
			// While the interface is hidden, tapping BUY buys nothing, and the next tap brings the
			// interface back.
			shown = s.Run("tap BUY", "wait 0.1", "drag 640 360 640 360", "wait 1.2", "show");
			Assert.Contains("label Cash", shown);
			Assert.Empty(S.ownedCars);
		}

		[Fact]
		public void J29_UnlockedCarsGiveThePopupOnceAndCanBeBought()
		{
			// Marking level 11 of world 1 done raises the unlocked cars from 4 to 8, which is the
			// theory's second row.
			Session s = OpenDealer(() => { S.money = 100000; S.levelsDone1[11] = 1; });
			Assert.Contains("label Message: CONGRATULATIONS! /  YOU JUST UNLOCKED 4 NEW CARS!", s.Run("show"));
			Assert.Equal(8, S.unlockedCars);
			// Car 9 is past the 8 unlocked cars, so nothing is bought. Car 8, the last unlocked
			// car, can be bought.
			s.Run("tap Yes", "wait 1", "tap Car9", "wait 2.5", "tap BUY", "wait 0.1");
			Assert.Empty(S.ownedCars);
			Assert.Contains("Garage-final", s.Run("tap Car8", "wait 2.5", "tap BUY", "wait 0.1"));
			Assert.Equal(8, (int)S.ownedCars[0][0]);
			Open(s);
			Assert.DoesNotContain("UNLOCKED", s.Run("show"));
		}

		[Theory]
		[InlineData(0, -1, 4)]
		[InlineData(1, 11, 8)]
		[InlineData(1, 12, 12)]
		[InlineData(1, 13, 13)]
		[InlineData(2, 19, 18)]
		[InlineData(2, 20, 24)]
		[InlineData(2, 21, 25)]
		[InlineData(3, 21, 30)]
		[InlineData(3, 22, 34)]
		[InlineData(3, 23, 35)]
		public void GetLasUnlockedCarFollowsTheLastLevelsOfEachWorld(int world, int level, int cars)
		{
			new Session(start: false);
			// Only one level of the chosen world is marked done, and world 0 marks none. The rows
			// show a level adding cars only at a world's last levels, e.g. world 2 level 19 gives
			// 18, level 20 gives 24 and level 21 gives 25.
			if (world > 0) (world == 1 ? S.levelsDone1 : world == 2 ? S.levelsDone2 : S.levelsDone3)[level] = 1;
			Assert.Equal(cars, CarSelect.GetLasUnlockedCar());
		}

		[Fact]
		public void OwnedCheckAfterASale()
		{
			new Session(start: false);
			Own(1);
			Own(4);
			S.selectedCar = 3;
			// Index 3 is car 4, the second owned car. Selling it adds its 26000 to the starting
			// 26500.
			Purchases.SellCar();
			// After the sale no owned car has index 3. Index 0, which is car 1, is still owned.
			Assert.False(Dealer.CheckIfAlreadyOwned());
			Assert.Equal(26500 + 26000, S.money);
			S.selectedCar = 0;
			Assert.True(Dealer.CheckIfAlreadyOwned());
		}
	}
}
