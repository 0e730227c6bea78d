using UnityEngine;

namespace Player
{
	/// <summary>
	/// Dealer-final: "_Scripts" (Dealer, DealerGUIHandler), the showroom with its animators and the two CarBuilds
	/// "_Car" and "_Reflection", the camera pivot (DealerCameraMove, "Animatie_Camera_Dealer"), and the UI camera
	/// (CheckMouseOffset, Anchor) with the interface: labels, bars, BUY, GARAGE, Back, the car list
	/// (CarSelect, "Car1".."Car35" with ClickedCar) with its arrows, and the PopUp.
	/// </summary>
	public static class DealerScene
	{
		public static void Register()
		{
			Engine.RegisterScene("Dealer-final", Build);
		}

		static void Build()
		{
			GameObject scripts = Player.Build.Obj("_Scripts");
			Dealer dealer = scripts.AddComponent<Dealer>();
			DealerGUIHandler gui = scripts.AddComponent<DealerGUIHandler>();
			Player.Build.Audio(scripts);
			dealer.regularClick = Assets.Sound("click", 0.2f);
			dealer.gui = gui;

			// The showroom: animators that play with each change of car, and the car with its reflection.
			GameObject showroom = Player.Build.Obj("Showroom");
			dealer.showroom = Animated(showroom, "Showroom");
			FromReflectiveToMutiply glass = showroom.AddComponent<FromReflectiveToMutiply>();
			glass.vitrina = Assets.Material("vitrina");
			glass.windows = Assets.Material("windows");
			Player.Build.Obj("RotatingLight", showroom).AddComponent<RotateObject>();
			dealer.efectLumina2 = Animated(Player.Build.Obj("EfectLumina2"), "EfectLumina2");
			GameObject holder = Player.Build.Obj("CarHolder");
			dealer.car = Animated(holder, "Car");
			CarBuild car = Car("_Car", holder);
			Car("_Reflection", holder);
			dealer.carGO = car.gameObject;
			dealer.bodyIn = car.bodyIn;
			dealer.reflexion = holder.transform.FindChild("_Reflection").gameObject;

			// The view: the pivot turns (DealerCameraMove) and plays the transition between cars.
			GameObject pivot = Player.Build.Obj("CameraPivot");
			dealer.cameraPivot = pivot.transform;
			dealer.cameraAnim = Player.Build.Animation(pivot, Player.Build.Clip("Animatie_Camera_Dealer", 2.2f));
			DealerCameraMove view = pivot.AddComponent<DealerCameraMove>();
			Player.Build.Obj("Main Camera", pivot, 0, 1.5f, -9).AddComponent<Camera>();

			CheckMouseOffset offset = Player.Build.InterfaceCamera();
			GameObject uiCamera = offset.gameObject;
			offset.dealer = view;
			offset.rightAnchor = Player.Build.Obj("RightAnchor", uiCamera, 370).transform;

			UIWidget ui = Player.Build.Add<UIWidget>("Interface", uiCamera);
			view.interfata = ui.gameObject;
			gui.cash = Player.Build.Label("Cash", ui.gameObject);
			gui.price = Player.Build.Label("Price", ui.gameObject);
			gui.torque = Player.Build.Label("Torque", ui.gameObject);
			gui.engine = Player.Build.Label("Engine", ui.gameObject);
			gui.gears = Player.Build.Label("Gears", ui.gameObject);
			gui.horsepower = Player.Build.Label("Horsepower", ui.gameObject);
			gui.topSpeed = Bar("TopSpeed", ui.gameObject);
			gui.accelration = Bar("Acceleration", ui.gameObject);
			gui.performance = Bar("Performance", ui.gameObject);
			UIButton buy = Player.Build.Button("BUY", ui.gameObject, dealer, "BuyCar", "BUY");
			gui.buyButtonLabel = buy.transform.GetChild(0).GetComponent<UILabel>();
			Player.Build.Button("GARAGE", ui.gameObject, dealer, "DoGarage", "GARAGE");
			Player.Build.Button("Back", ui.gameObject, dealer, "DoBack");

			// The car list: child 0 is the selection marker, then "Car1".."Car35" (owned label, lock, picture).
			GameObject frame = Player.Build.Obj("Cars", ui.gameObject, -400);
			frame.AddComponent<TweenCarFrom>();
			frame.AddComponent<TweenPosition>().enabled = false;
			GameObject list = Player.Build.Obj("CarList", frame, 40, 6);
			list.AddComponent<UIPanel>();
			list.AddComponent<UIScrollView>();
			Player.Build.Audio(list);
			CarSelect select = list.AddComponent<CarSelect>();
			select.dealer = dealer;
			select.buyButton = buy;
			select.changeCarSound = Assets.Sound("change car", 0.5f);
			select.selected = Player.Build.Sprite("selected", list, "selected").transform;
			for (int n = 1; n <= 35; n++)
			{
				GameObject item = Player.Build.Obj("Car" + n, list, 0, -95 * (n - 1));
				item.AddComponent<BoxCollider>();
				item.AddComponent<ClickedCar>();
				Player.Build.Inactive(Player.Build.Label("Owned", item, "OWNED").gameObject);
				Player.Build.Sprite("Lock", item, "lock");
				Player.Build.Sprite("Picture", item, "car icons/masina_icon_" + n).alpha = 0.5f;
			}
			dealer.carList = select;
			Player.Build.Button("UpArrow", ui.gameObject, select, "_upArrow");
			Player.Build.Button("DownArrow", ui.gameObject, select, "_downArrow");

			dealer.popUp = Player.Build.PopUp(uiCamera, scripts);
		}

		static Animator Animated(GameObject go, string clip)
		{
			Animator animator = go.AddComponent<Animator>();
			animator.AddState(Player.Build.Clip(clip, 2.2f));
			animator.enabled = false;
			return animator;
		}

		/// <summary>A CarBuild with bodyIn and the wheel containers "Wheel1".."Wheel4": a rim holder (tyre first) and a brake with its caliper.</summary>
		static CarBuild Car(string name, GameObject parent)
		{
			GameObject go = Player.Build.Obj(name, parent);
			CarBuild build = go.AddComponent<CarBuild>();
			build.bodyIn = Player.Build.Obj("bodyIn", go).transform;
			build.wheelContainers = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject wheel = Player.Build.Obj("Wheel" + (i + 1), go);
				Assets.Mesh("Tire").transform.parent = Player.Build.Obj("Rim", wheel).transform;
				Assets.Mesh("Caliper").transform.parent = Player.Build.Obj("Brake", wheel).transform;
				build.wheelContainers[i] = wheel.transform;
			}
			return build;
		}

		/// <summary>A ProgressBar: a widget whose first child widget gives the full width.</summary>
		static ProgressBar Bar(string name, GameObject parent)
		{
			UI2DSprite bar = Player.Build.Sprite(name, parent, "bar");
			Player.Build.Sprite("Full", bar.gameObject, "bar").width = 220;
			return bar.gameObject.AddComponent<ProgressBar>();
		}
	}
}
