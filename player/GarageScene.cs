using UnityEngine;

namespace Player
{
	/// <summary>
	/// Garage-final: "_Scripts" (Garage, Purchases, SoundHandler), the car "_Car" (CarBuild), the camera pivot
	/// (GarajCameraMove and its intro), and the UI camera (CheckMouseOffset, Anchor) with the interface: the coins, the
	/// categories (Categories, "Item1".."Item13" with CategoryClicked), the parts panel (Parts, "PartList/Item1".."Item10"
	/// with PartClicked, BUY), the colour swatches (Colors, "Colors/Item1".."Item6" with ColorClicked), PerformanceBar,
	/// the owned cars' drop-down (DropDownList), RACE, DEALER, Back, the black cover and the PopUp.
	/// </summary>
	public static class GarageScene
	{
		static readonly string[] categories = { "SHARKWING", "WHEELS", "VENT", "SPOILER", "STICKERS", "BODY COLOR", "BRAKE PADS", "ENGINE", "NITRO", "TURBO", "SUSPENSION", "TIRES", "WEIGHT" };

		public static void Register()
		{
			Engine.RegisterScene("Garage-final", Build);
		}

		static void Build()
		{
			GameObject scripts = Player.Build.Obj("_Scripts");
			Garage garage = scripts.AddComponent<Garage>();
			Purchases purchases = scripts.AddComponent<Purchases>();
			Player.Build.Audio(scripts);
			scripts.AddComponent<SoundHandler>();
			garage.regularClick = Assets.Sound("click", 0.2f);
			garage.garageToMap = Assets.Sound("garage to map", 1);

			garage.car = Car(garage);

			// The view: the pivot plays its intro, then turns with a drag (GarajCameraMove).
			GameObject pivot = Player.Build.Obj("CameraPivot");
			garage.cameraAnim = Player.Build.Animation(pivot, Player.Build.Clip("GarageIntro", 2));
			garage.cameraAnim.clip = garage.cameraAnim["GarageIntro"].clip;
			garage.cameraAnim.playAutomatically = true;
			GarajCameraMove view = pivot.AddComponent<GarajCameraMove>();
			Player.Build.Obj("Main Camera", pivot, 0, 1.5f, -9).AddComponent<Camera>();

			CheckMouseOffset offset = Player.Build.InterfaceCamera();
			GameObject uiCamera = offset.gameObject;
			offset.garaj = view;

			GameObject ui = Player.Build.Add<UIWidget>("Interface", uiCamera).gameObject;
			view.interfata = ui;
			purchases.cashLabel = Player.Build.Label("Cash", ui);
			garage.categories = Categories(ui, garage, view);
			garage.parts = Parts(ui, garage, purchases, offset);
			garage.colors = Colors(ui, garage);

			PerformanceBar bar = Player.Build.Obj("PerformanceBar", ui).AddComponent<PerformanceBar>();
			bar.greenT = Player.Build.Sprite("Green", bar.gameObject, "bar green");
			bar.yellowT = Player.Build.Sprite("Yellow", bar.gameObject, "bar yellow");
			bar.label = Player.Build.Label("Performance", bar.gameObject);
			garage.performanceBar = bar;

			// The owned cars: a popup list with the "n/N" counter (child 0) and its two arrows.
			GameObject cars = Player.Build.Obj("Cars", ui);
			cars.AddComponent<UIPopupList>();
			cars.AddComponent<BoxCollider>();
			DropDownList dropDown = cars.AddComponent<DropDownList>();
			dropDown.numberlabel = Player.Build.Label("Counter", cars);
			Player.Build.Sprite("Arrow1", cars, "arrow");
			Player.Build.Sprite("Arrow2", cars, "arrow");
			dropDown.main = garage;

			Player.Build.Button("RACE", ui, garage, "RaceButton", "RACE");
			Player.Build.Button("DEALER", ui, garage, "GoToDealer", "DEALER");
			Player.Build.Button("Back", ui, garage, "ExitGarage");

			// Covers the swap of the car: opaque at the start, faded out once the car is built.
			UI2DSprite black = Player.Build.Sprite("Black", uiCamera, "black");
			black.gameObject.AddComponent<TweenAlpha>().enabled = false;
			garage.black = black.gameObject;

			garage.popUp = Player.Build.PopUp(uiCamera, scripts);
			garage.popUp.gameObject.AddComponent<SoundHandler>();
		}

		/// <summary>
		/// "_Car": bodyIn, the wheel containers "Wheel1".."Wheel4" (a rim holder with the tyre first, a brake with its
		/// caliper, all calipers of one material), the spoiler, vent and shark holders and the shadow "Umbra_masina".
		/// </summary>
		static CarBuild Car(Garage garage)
		{
			GameObject go = Player.Build.Obj("_Car");
			CarBuild build = go.AddComponent<CarBuild>();
			build.bodyIn = garage.bodyIn = Player.Build.Obj("bodyIn", go).transform;
			build.wheelContainers = new Transform[4];
			Material caliper = Assets.Material("caliper");
			for (int i = 0; i < 4; i++)
			{
				GameObject wheel = Player.Build.Obj("Wheel" + (i + 1), go);
				Assets.Mesh("Tire").transform.parent = Player.Build.Obj("Rim", wheel).transform;
				GameObject brake = Assets.Mesh("Caliper");
				brake.renderer.sharedMaterial = caliper;
				brake.transform.parent = Player.Build.Obj("Brake", wheel).transform;
				build.wheelContainers[i] = wheel.transform;
			}
			garage.rotateable = build.wheelContainers[0].GetChild(0);
			garage.brakes = build.wheelContainers[0].GetChild(1).GetChild(0).renderer;
			build.spoilers = Player.Build.Obj("Spoilers", go).transform;
			build.vents = Player.Build.Obj("Vents", go).transform;
			build.shark = Player.Build.Obj("Shark", go).transform;
			Player.Build.Obj("Umbra_masina", go);
			return build;
		}

		/// <summary>
		/// The category list: "CategoryList" holds "Item0" (unused) and "Item1".."Item13" (CategoryClicked), each with
		/// its label (named as the item, so show reads "label Item4: SPOILER"), icon and, for the upgrades, the owned mark.
		/// </summary>
		static Categories Categories(GameObject ui, Garage garage, GarajCameraMove view)
		{
			GameObject go = Player.Build.Obj("Categories", ui, -460);
			Categories list = go.AddComponent<Categories>();
			list.main = garage;
			list.cameraRotate = view;
			list.bodyIn = garage.bodyIn;
			TweenPosition slide = Player.Build.Sprite("Background", go, "categories bg").gameObject.AddComponent<TweenPosition>();
			slide.from = new Vector3(-275, 0);
			slide.duration = 0.5f;
			list.background = slide.transform;
			GameObject scroll = Player.Build.Obj("CategoryList", go);
			scroll.AddComponent<UIPanel>();
			scroll.AddComponent<UIScrollView>();
			list.scroll = scroll.transform;
			Player.Build.Inactive(Player.Build.Obj("Item0", scroll));
			for (int n = 1; n <= 13; n++)
			{
				GameObject item = Player.Build.Obj("Item" + n, scroll, 5, 157 - 50 * n);
				item.AddComponent<BoxCollider>();
				item.AddComponent<CategoryClicked>();
				Player.Build.Label("Item" + n, item, categories[n - 1]);
				Player.Build.Sprite("Icon", item, "category icon " + n);
				if (n >= 8) Player.Build.Inactive(Player.Build.Label("Owned", item, "OWNED").gameObject);
			}
			list.selectedItem = Player.Build.Inactive(Player.Build.Sprite("Selected", go, "selected").gameObject).transform;
			return list;
		}

		/// <summary>
		/// The parts panel: child 0 the scroll panel with "PartList" and its "Item1".."Item10" (price label named as the
		/// item, icon, sticker, owned mark, white and blue circles), the background (its pieces 1 and 2 extend it for the long lists), the BUY marker that
		/// comes to the chosen item, and the right edge of the view's area.
		/// </summary>
		static Parts Parts(GameObject ui, Garage garage, Purchases purchases, CheckMouseOffset offset)
		{
			GameObject go = Player.Build.Obj("Parts", ui);
			Parts parts = go.AddComponent<Parts>();
			parts.main = garage;
			parts.cameraRect = offset;
			GameObject panel = Player.Build.Obj("PartPanel", go);
			panel.AddComponent<UIPanel>();
			panel.AddComponent<UIScrollView>();
			GameObject scroll = Player.Build.Obj("PartList", panel);
			parts.scroll = scroll.transform;
			for (int n = 1; n <= 10; n++)
			{
				GameObject item = Player.Build.Obj("Item" + n, scroll);
				item.AddComponent<BoxCollider>();
				PartClicked clicked = item.AddComponent<PartClicked>();
				Player.Build.Label("Item" + n, item);
				clicked.sprite = Player.Build.Sprite("Icon", item).gameObject;
				clicked.stickers = Player.Build.Add<UITexture>("Sticker", item).gameObject;
				Player.Build.Inactive(Player.Build.Label("Owned", item, "OWNED").gameObject);
				clicked.cercAlb = Player.Build.Sprite("Circle", item, "circle white").gameObject;
				clicked.cercAlbastru = Player.Build.Inactive(Player.Build.Sprite("Chosen", item, "circle blue").gameObject);
			}
			GameObject background = Player.Build.Sprite("Background", go, "parts bg").gameObject;
			Player.Build.Sprite("Top", background, "parts bg");
			Player.Build.Sprite("Middle", background, "parts bg");
			Player.Build.Sprite("Bottom", background, "parts bg");
			parts.background = background.transform;
			parts.selected = Player.Build.Inactive(Player.Build.Button("BUY", go, purchases, "BuyPart", "BUY").gameObject).transform;
			parts.sharkIcons = Icons("shark", 2);
			parts.wheelsIcons = Icons("wheels", 9);
			parts.ventIcons = Icons("vent", 4);
			parts.spoilersIcons = Icons("spoiler", 10);
			offset.rightAnchor = Player.Build.Obj("RightAnchor", go, -240).transform;
			return parts;
		}

		static Sprite[] Icons(string name, int count)
		{
			Sprite[] icons = new Sprite[count];
			for (int i = 0; i < count; i++) icons[i] = Assets.Sprite(name + " icon " + (i + 1));
			return icons;
		}

		/// <summary>The colour bar: child 0 the selected mark (with its TweenAlpha), then the swatches "Item1".."Item6".</summary>
		static Colors Colors(GameObject ui, Garage garage)
		{
			GameObject go = Player.Build.Obj("Colors", ui, 0, -95);
			Colors colors = go.AddComponent<Colors>();
			colors.main = garage;
			colors.selectedItem = Player.Build.Sprite("Selected", go, "color selected");
			colors.selectedItem.gameObject.AddComponent<TweenAlpha>().enabled = false;
			for (int n = 1; n <= 6; n++)
			{
				GameObject swatch = Player.Build.Sprite("Item" + n, go, "swatch").gameObject;
				swatch.transform.localPosition = new Vector3(-210 + 70 * n, -220);
				swatch.AddComponent<BoxCollider>();
				swatch.AddComponent<ColorClicked>();
			}
			return colors;
		}
	}
}
