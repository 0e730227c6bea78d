/*
 * Holds the game's global state as statics: money, gas, owned cars, the current world and level,
 * per-world completion bytes and settings. Only the first instance survives scene loads, and later
 * copies destroy themselves in Awake. savedArray packs the persisted fields into a Hashtable for
 * SaveData and unpacks one back. ChangeScreen and GoBack load scenes by screen name, and owned
 * cars are ArrayLists indexed by the car enum. It also navigates the hosting web page to external
 * links and grades gear shifts for the HUD.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S: MonoBehaviour
{
	public enum screens 
	{
		TitleScreen,
		CitySelect,
		Garage,
		Game,
		Dealer,
		Shop,
		FreeStuff,
		Story
	};
	
	/// <summary>
	/// Member order gives each property's index inside an owned car's ArrayList, so carNumber is
	/// element 0.
	/// </summary>
	public enum car
	{carNumber, power, price, engine, nitro, turbo, suspension, tires, weight, gears, jante, sticker, spoiler, vent, shark, carColor, wheelColor, brakeColor}; 
	
	public static int finishLine=600;
	
	public static int money=26500;
	public static int currentGear=0;
	public static int[] gearChanged=new int[7];
	public static List<ArrayList> ownedCars=new List<ArrayList>();
	/// <summary>
	/// Zero-based, while owned cars store carNumber as selectedCar+1; see currentOwnedCar.
	/// </summary>
	public static int selectedCar=3;
	
	//game advancement
	public static int currentLevel=4;
	public static int worldNumber=1;
	public static int gas=5;
	
	public static int introPoint=2;
	
	public static int unlockedCars=4;
	
	public static bool soundOn=true;
	public static bool musicOn=true;
	public static bool qualityHigh=true;
	public static bool qualityOverwritten=false;
	public static bool neverAskAgain=false;
	public static bool hasBoughtSomething=false;
	
	//levels done per world
	public static byte[] levelsDone1=new byte[14];
	public static byte[] levelsDone2=new byte[22];
	public static byte[] levelsDone3=new byte[24];

	public static byte[] levelsDone
	{
		// Any worldNumber other than 1 or 2 selects world 3's array.
		get{return worldNumber==1? levelsDone1 : (worldNumber==2? levelsDone2 : levelsDone3);}
	}
	
	public static screens currentScreen;
	public static screens lastScreen;
	public static float yellowBarPerformance;
	
	public static float width,nguiWidth,widthHalf;
	public static float height,nguiHeight,heightHalf;
	public static float widthInPixels,heightInPixels;
	public static bool gotGasLastTime;
	
	static bool initialized;
	
	public bool clearAll;
	
	#region urls
	public static void RateGame()
	{
		OpenURL("http://www.amazon.com/gp/mas/dl/android?p=YOUR_AMAZON_APP_ID");
	}
	
	//those 3 are basically the same function for now, but may not be in the future, so separating them just for safety
	public static void GetItOnAmazon()
	{
		OpenURL("http://www.amazon.com/gp/mas/dl/android?p=YOUR_AMAZON_APP_ID");
	}
	
	public static void GetItOnGooglePlay()
	{
		OpenURL("https://play.google.com/store/apps/details?id=YOUR_GOOGLE_PLAY_APP_ID");
	}
	
	public static void GetItOnItunes()
	{
		OpenURL("https://itunes.apple.com/us/app/3d-drag-race-rush/idYOUR_ITUNES_APP_ID");
	}
	
	public static void GetItOnWindowsPhoneStore()
	{
		OpenURL("https://itunes.apple.com/us/app/3d-drag-race-rush/idYOUR_ITUNES_APP_ID");
	}
	
	public static void DoMore()
	{
		string websiteUrl;
		
		try
		{
			websiteUrl=Application.absoluteURL.Split('/')[2].Replace("www.", string.Empty);
		}catch
		{
			websiteUrl=Application.absoluteURL;
		}

		OpenURL("http://www.more-games.example/?utm_source=" + websiteUrl + "&utm_medium=more-games&utm_campaign=drag-race-rush");
	}

	static void OpenURL(string URL)
	{
		// Navigates the parent frame of the page hosting the player through JavaScript.
		// Backslashes are escaped before quotes, so the backslashes added for quotes are not
		// doubled.
		Application.ExternalEval("parent.location.href='"+URL.Replace("\\","\\\\").Replace("'","\\'")+"'");
 
	}
	
	#endregion
	#region awake/screen stuff
	
	
	//essential variables to be saved
	public static Hashtable savedArray
	{
		get
		{
			// A fresh table on every read; the arrays and the ownedCars list go in by reference,
			// not as copies.
			Hashtable temp=new Hashtable();
			
			temp.Add("currentLevel",currentLevel);
			temp.Add("worldNumber",worldNumber);
			
			temp.Add("soundOn",soundOn);
			temp.Add("musicOn",musicOn);
			temp.Add("qualityHigh",qualityHigh);
			temp.Add("qualityOverwritten",qualityOverwritten);
			
			temp.Add("neverAskAgain",neverAskAgain);
			temp.Add("hasBoughtSomething",hasBoughtSomething);
			
			temp.Add("money",money);
			temp.Add("gas",gas);
			temp.Add("selectedCar",selectedCar);
			temp.Add("introPoint",introPoint);
			temp.Add("unlockedCars",unlockedCars);
			temp.Add("ownedCars",ownedCars);
			
			temp.Add("levelsDone1",levelsDone1);
			temp.Add("levelsDone2",levelsDone2);
			temp.Add("levelsDone3",levelsDone3);
			
			return temp;
		}

		// Every key must be present with the exact boxed type, or the cast throws.
		set
		{
			currentLevel=(int)value["currentLevel"];
			worldNumber=(int)value["worldNumber"];
			soundOn=(bool)value["soundOn"];
			musicOn=(bool)value["musicOn"];
			qualityHigh=(bool)value["qualityHigh"];
			qualityOverwritten=(bool)value["qualityOverwritten"];
			neverAskAgain=(bool)value["neverAskAgain"];
			hasBoughtSomething=(bool)value["hasBoughtSomething"];
			money=(int)value["money"];
			gas=(int)value["gas"];
			selectedCar=(int)value["selectedCar"];
			introPoint=(int)value["introPoint"];
			unlockedCars=(int)value["unlockedCars"];
			ownedCars=(List<ArrayList>)value["ownedCars"];
			levelsDone1=(byte[])value["levelsDone1"];
			levelsDone2=(byte[])value["levelsDone2"];
			levelsDone3=(byte[])value["levelsDone3"];
		}
	}
	
	/// <summary>
	/// Writes to the selected owned car and saves immediately.
	/// </summary>
	public static void setCarProperty(car currentProperty, object valueToSet)
	{
		ownedCars[currentOwnedCar][(int)currentProperty]=valueToSet;
		
		Save();
	}
	
	public static int currentOwnedCar
	{
		get{
		  
			// Matches carNumber against selectedCar+1, so selectedCar 3 finds carNumber 4. With no
			// match it logs and falls back to index 0, the first owned car.
			int temp=selectedCar+1;
			for(int i=0;i<ownedCars.Count;i++)
			{
				if((int)ownedCars[i][(int)car.carNumber]==temp)
				{
					return i;
				}
			}
			Debug.Log("aaaaaaaaaaaaaaaaaaaaaaa");
			return 0;
		}
	}
	public static object getCarProperty(car currentProperty)
	{
		return ownedCars[currentOwnedCar][(int)currentProperty];
	}
	public static object getCarProperty()
	{
		// A shallow copy, so adding or replacing elements does not alter the owned car.
		return ownedCars[currentOwnedCar].Clone();
	}
	public static void ChangeScreen(screens nextScreen)
	{//World1-final
		// Remembers where it came from for GoBack. Game loads WorldN-final with N capped at 3,
		// Shop loads nothing and skips the music change, and any other screen loads its name plus
		// -final.
		lastScreen=currentScreen;
		
		if(nextScreen==screens.Game)
			Application.LoadLevel("World"+Mathf.Min(worldNumber,3)+"-final");
		else if(nextScreen==screens.Shop)
			return;
		else
			Application.LoadLevel(nextScreen+"-final");
	
		MusicHandler.SceneChange(nextScreen);
	}

	
	public static void GoBack()
	{
		screens nextScreen=screens.TitleScreen;
		// From Shop it goes back to lastScreen, or to Garage if that was Game. Title, Game and
		// Story ignore back.
		switch (currentScreen)
		{
			case screens.TitleScreen:
				return;
			case screens.CitySelect:
				nextScreen=screens.Garage;
				break;
			case screens.Garage:
				nextScreen=screens.TitleScreen;
				break;
			case screens.Dealer:
				nextScreen=screens.TitleScreen;
				break;
			case screens.Game:
				return;
			case screens.Story:
				return;
			case screens.Shop:
				if(lastScreen==screens.Game)
					lastScreen=screens.Garage;
				nextScreen=lastScreen;
				break;
			case screens.FreeStuff:
				nextScreen=screens.Shop;
				break;
		}
		
		ChangeScreen(nextScreen);
	}
	
   private void Awake()
   {
		// initialized is static, so it survives scene loads and marks any later instance as a
		// duplicate.
		if(initialized)
		{
			DestroyImmediate(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		initialized=true;

		// Width measured with the screen height counted as 666: a 1280 by 720 screen gives 1184.
		nguiWidth=Screen.width*(666f/Screen.height);

		Screen.sleepTimeout=SleepTimeout.NeverSleep;
	
		//first launch: report the system specs to analytics
		if(!PlayerPrefs.HasKey("currentLevel"))
		{
			GA.API.Design.NewEvent("Lang:"+Application.systemLanguage.ToString());
			GA.API.Design.NewEvent("FillRate:",SystemInfo.graphicsPixelFillrate);
			GA.API.Design.NewEvent("GrapMem:",SystemInfo.graphicsMemorySize);
			GA.API.Design.NewEvent("ShadLvl:",SystemInfo.graphicsShaderLevel);
			GA.API.Design.NewEvent("MemSize:",SystemInfo.systemMemorySize);
			GA.API.Design.NewEvent("ProcNum:",SystemInfo.processorCount);
			GA.API.Design.NewEvent("OpSys:"+SystemInfo.operatingSystem);
			
		}
		
		SaveData.Initialize(savedArray);
   }
   
   private void Update()
   {
   		// Escape acts as back on every screen except the race.
   		if(currentScreen==screens.Game)
   			return;
   		if(Input.GetKeyUp( KeyCode.Escape ))
      	GoBack();
   }

	#endregion	
	#region saving
	public static void Save()
	{
		SaveData.Save(savedArray);
	}
	
	public static void Load()
	{
		SaveData.Load(savedArray);
	}
	
	public static void ResetToDefault()
	{
		SaveData.ResetToDefault(savedArray);
	}
	#endregion
	
	/// <summary>
	/// Stores a grade of 1 to 4 for gear _currentGear and the matching HUD label index 0 to 3;
	/// gearChanged has seven slots, so the gear must be 0 to 6.
	/// </summary>
	public static void SetGearsChanged(int rpmDifference, int _currentGear)
	{
		currentGear=_currentGear;
		
		// Thresholds are checked in order, so the last match wins. -30 gives 2, -10 gives 3 and 5
		// gives 4. Exactly -50 gives 2.
		if(rpmDifference<-50)
		{
			gearChanged[currentGear]=1;
			HudHandler.lastLabel=0;
		}
		if(rpmDifference>=-50)
		{
			gearChanged[currentGear]=2;
			HudHandler.lastLabel=1;	
		}
		if(rpmDifference>-15)
		{
			gearChanged[currentGear]=3;
			HudHandler.lastLabel=2;
		}
		if(rpmDifference>0)
		{
			gearChanged[currentGear]=4;
			HudHandler.lastLabel=3;
		}
	}
}
