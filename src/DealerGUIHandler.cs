/*
 * Fills the dealer screen for S.selectedCar. It shows cash, price, torque, engine, gears,
 * horsepower and three progress bars, and labels the buy button BUY or SELL. Torque, engine,
 * horsepower, speed and acceleration come from the static cars table. Price, gears and performance
 * come from S or Variables. Start runs UpdateGUI once, and it is public so it can run again when
 * the selection changes.
 */
using UnityEngine;

public class DealerGUIHandler : MonoBehaviour
{
	/// <summary>
	/// The ends of the bar ranges; a value outside them fills the bar empty or full, because
	/// ProgressBar clamps.
	/// </summary>
	const float minSpeed = 135; //lowest speed on List
	const float maxSpeed = 240; //highest speed on List
	const float minAcc = 2.7f;
	const float maxAcc = 6.6f;
	public const float minPerf = 1;
	public const float maxPerf = 8.96f;
	
	public UILabel cash;
	public UILabel price;
	public UILabel torque;
	public UILabel engine;
	public UILabel gears;
	public UILabel horsepower;
	public UILabel buyButtonLabel;
	public ProgressBar topSpeed;
	public ProgressBar accelration;
	public ProgressBar performance;
	
	/// <summary>
	/// One row per car, indexed by S.selectedCar; each column is read at the position given by the
	/// car enum.
	/// </summary>
	public static string[,] cars = new string[,]{{ "235", "2.4L I4", "205", "135", "6.6" },
	{ "189", "2L I4", "167", "140", "6.5" },
	{ "204", "2L I4", "201", "145", "6.3" },
	{ "365", "3.7L V6", "332", "146", "6.3" },
	{ "637", "6.1L V8", "470", "147", "5.3" },
	{ "528", "5L V8", "420", "149", "5.1" },
	{ "759", "8.4L V10", "640", "151", "5.1" },
	{ "630", "6.2L V8", "460", "153", "5.0" },
	{ "596", "4.2L V8", "420", "155", "4.9" },
	{ "370", "3.4L I6", "325", "160", "4.8" },
	{ "1000", "1.2L I4", "408", "161", "4.6" },
	{ "264", "1.7L I4", "240", "162", "4.6" },
	{ "399", "3L V6", "306", "162", "4.5" },
	{ "450", "3L V6", "340", "175", "4.5" },
	{ "350", "3.5L V6", "276", "179", "4.4" },
	{ "440", "3L V6", "333", "186", "4.3" },
	{ "520", "4.8L V8", "440", "189", "4.3" },
	{ "640", "5.9L V12", "570", "190", "4.2" },
	{ "620", "3.5L V6", "326", "195", "4.1" },
	{ "749", "6L W12", "600", "196", "4.1" },
	{ "569", "5.9L V12", "490", "198", "3.9" },
	{ "677", "5.4L V8", "550", "199", "3.8" },
	{ "576", "2.9L V8", "478", "202", "3.7" },
	{ "660", "6.5L V12", "670", "204", "3.7" },
	{ "683", "6.3L V12", "651", "205", "3.6" },
	{ "589", "5.7L V10", "604", "206", "3.5" },
	{ "570", "1.5L I4", "362", "208", "3.5" },
	{ "542", "5.9L V12", "460", "210", "3.4" },
	{ "690", "6.3L V12", "730", "210", "3.2" },
	{ "690", "6.5L V12", "700", "213", "3.1" },
	{ "818", "5.4L V8", "641", "214", "3.0" },
	{ "699", "6.3L V12", "750", "219", "2.9" },
	{ "1000", "6L V12", "720", "222", "2.9" },
	{ "978", "3.8L V8", "903", "234", "2.8" },
	{ "700", "6.3L V12", "789", "240", "2.7" }};
	
	void Start()
	{
		UpdateGUI();
	}
	
	public void UpdateGUI()
	{
		bool isOwned = false;
		// Slot 0 of each ownedCars entry holds a one-based car number, hence S.selectedCar + 1.
		for (int i = S.ownedCars.Count - 1; i >= 0; i--)
		{
			if ((int)S.ownedCars[i][0] == S.selectedCar + 1)
			{
				isOwned = true;
				break;
			}
		}
		
		// The format groups by thousands: 1234567 shows as "1,234,567", and the final 0 makes zero
		// show as "0".
		cash.text = S.money.ToString("###,###,##0");
		
		//Car Properties
		if (isOwned)
			price.text = S.getCarProperty(S.car.price).ToString();
		else
			price.text = Variables.getDefaultProperty(S.car.price, -1).ToString();
		
		torque.text = cars [S.selectedCar, (int)car.torque];
		engine.text = cars [S.selectedCar, (int)car.engine];
		
		//Gears is Int
		int gearsInt = (int)Variables.getDefaultProperty(S.car.gears, -1);
		gears.text = gearsInt.ToString();
		
		horsepower.text = cars [S.selectedCar, (int)car.horsepower];
		
		//Bars
		float currentSpeed = float.Parse(cars [S.selectedCar, (int)car.topSpeed]);
		float currentAcc = float.Parse(cars [S.selectedCar, (int)car.acceleration]);
		float currentPerf = (float)Variables.getDefaultProperty(S.car.power, -1);
		topSpeed.TweenTo(currentSpeed, maxSpeed, minSpeed);
		// Acceleration passes the minimum as the top, so lower times fill more: 6.6 gives an empty
		// bar, 2.7 a full one and 4.65 half.
		accelration.TweenTo(currentAcc, minAcc, maxAcc);
		performance.TweenTo(currentPerf, maxPerf, minPerf);
		
		//Buy Button
		buyButtonLabel.text = (Dealer.CheckIfAlreadyOwned()) ? "SELL" : "BUY";
	}
	
	/// <summary>
	/// These name column positions 0 to 4 of cars.
	/// </summary>
	public enum car
	{
		torque,
		engine,
		horsepower,
		topSpeed,
		acceleration,
	}
}
