/*
 * Runs the world map screen. On start it tops up gas, gives the garage the selected car if it is
 * empty, loads crew badges and builds the current world's level icons from S's per-world
 * completion bytes. A tap opens or closes a level, and a quick second tap on an unlocked level
 * starts a race; the race button and opponent details follow the selected level. Changing world
 * fades the GUI, hands the previous and next world numbers to CameraEventHandler and shows a
 * secondary camera; AnimationDone later rebuilds the map. Once Back, Race or Garage starts leaving
 * the scene, movedFromThisScene makes later scene-changing presses return early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CitySelect:MonoBehaviour
{
	#region vars
	
	public PopUp popUp;
	
	public GameObject top,bottom;
	/// <summary>
	/// Static, so it outlives this scene; LevelClick compares each tap against it.
	/// </summary>
	public static LevelClicked selectedLevel=null;
	public OpponentDetails opponentDetails;
	
	public Transform map;
	public static bool animateToNextWorld;
	public GameObject secondaryCameraObj;
	
	public UIButton raceButton;
	public GameObject allGUI;
	public UILabel moneyLabel;
	public LoadingManager loadingManager;
	
	public GameObject logos;
	public Transform[] maps;
	//This was the best way of setting the maps I came up with:
	public UILabel[] zonesLabel;
	/// <summary>
	/// Per world, indexed by world number minus one, the count of regular levels that feed the
	/// first boss; the levels after it feed the second boss.
	/// </summary>
	byte[] crewsMembers=new byte[]{5,9,10};//to set level icons
	/// <summary>
	/// Starting x of the map per world, indexed by world number minus one; Initialize also raises
	/// the map 1000 units per world.
	/// </summary>
	int[] mapInitialX=new int[]{-185,143,-98};
	public static Sprite[] crewLabels;
	
	#region audio
	public AudioClip audioBoss;
	public AudioClip audioMapChange;
	public AudioClip audioLocked;
	public AudioClip audioRaceButt;
	public AudioClip audioRegular;
	public AudioClip audioClick;
	#endregion
	
	public GasManager gasManager;
	
	/// <summary>
	/// S.worldNumber must be 1 to 3, or the index falls outside maps.
	/// </summary>
	Transform currentMap
	{
		get
		{
			return maps[S.worldNumber-1];
		}
	}

	#region javascript class "refference"
	private static Dictionary<string,int>cn;
	float timeClicked;
	/// <summary>
	/// Set while a world change runs so ChangeWorld ignores further requests; SetFlagBack clears it
	/// 0.42 seconds after Initialize.
	/// </summary>
	bool alreadyTweening;
	bool movedFromThisScene;
   #endregion
   
   #endregion
   
   #region start/initialize
   void Start()
   {
   
   		// Gas is refilled to 5 on every visit until world 1's last completion byte is 1; DoRace
   		// spends gas only after that byte is set, too.
   		if(S.levelsDone1[S.levelsDone1.Length-1]!=1)
   			S.gas=5;
   		
   		// Clones the selected car's entry so the owned list can be changed without touching
   		// Variables.cars.
   		if(S.ownedCars.Count==0)
   			S.ownedCars.Add((ArrayList)Variables.cars[S.selectedCar].Clone());
   		
   		S.currentScreen=S.screens.CitySelect;
		moneyLabel.text=S.money.ToString("###,###,##0");
		
		crewLabels=new Sprite[6];
		crewLabels=Resources.LoadAll<Sprite>("crew badges");
		
		Initialize();
		
		// Cleared before use so it fires once; the target world is capped at 3, and ChangeWorld
		// returns at once if that is already the current world.
		if(animateToNextWorld)
		{
			animateToNextWorld=false;
			ChangeWorld(Mathf.Min(S.worldNumber+1,3));
		}
   }

   void Initialize()
   {

		opponentDetails.gameObject.SetActive(false);

		map.GetChild(S.worldNumber-1).gameObject.SetActive(true);
		// For world 2 the map moves to y 1000 and its collider center to y -1000 in map space, so
		// the two offsets cancel and the collider stays where world 1 had it.
		map.localPosition=new Vector3(mapInitialX[S.worldNumber-1],1000*(S.worldNumber-1),0);
		map.GetComponent<BoxCollider>().center=new Vector3(0,-1000*(S.worldNumber-1),0);//So only the map is touched
		
		logos.SetActive(S.worldNumber!=1);

		raceButton.gameObject.SetActive(S.worldNumber==1);

		//so only current zone is lighted
		for(int i=0;i<zonesLabel.Length;i++)
		{
			zonesLabel[i].color=new Color(.5f,.5f,.5f);
		}
		zonesLabel[S.worldNumber-1].color=Color.white;
		
		
		
		
		SetWorldColors();
		ManageLevelsIcons();
		
		// Runs just after the 0.4-second fades, so a new world change can start only after this
		// one has settled.
		Invoke("SetFlagBack",0.42f);
		

		// Fades in only a nearly invisible GUI, as left by ChangeWorld's fade-out.
		if(allGUI.GetComponent<UIPanel>().alpha<0.1f)
			TweenAlpha.Begin(allGUI,0.4f,1);
		
		
	
   }
   
   void SetFlagBack()
   {
   	alreadyTweening=false;
   }
   
   void ManageLevelsIcons()
   {
		byte proLevelsDone=0;
		byte amazingLevelsDone=0;
		
		byte[] levelsDone=S.levelsDone;
		
		// Regular levels sit at indices 1 to Length-4, followed by three boss entries. For world 1
		// (14 bytes) nLevels is 11, the regular levels are 1 to 10 and the bosses are Level11 to
		// Level13.
		byte nLevels=(byte)(levelsDone.Length-3);
		
		bool nextLevelOpened=false;
		// A set final byte means the world is finished, so no regular level gets marked as
		// current.
		if(S.levelsDone[S.levelsDone.Length-1]==1)
		{
			nextLevelOpened=true;
		}
		//start with 1 so I can use Levels as a loop up and allow world 3 be more intuitive
		for(int i=1;i<nLevels;i++)
		{
			if(levelsDone[i]==1)
			{
				currentMap.FindChild("Level"+i).GetComponent<LevelClicked>().done=true;
				// Levels up to the world's crewsMembers count tally toward the first boss, the
				// later ones toward the second. For world 1, Level1 to Level5 count toward the first
				// and Level6 to Level10 toward the second.
				if(i<=crewsMembers[S.worldNumber-1])
					proLevelsDone++;
				if(i>crewsMembers[S.worldNumber-1])
					amazingLevelsDone++;
			}else
			{
				currentMap.FindChild("Level"+i).GetComponent<LevelClicked>().done=false;
				// Only the first unfinished level in order becomes current.
				if(!nextLevelOpened)
				{
					currentMap.FindChild("Level"+i).GetComponent<LevelClicked>().isCurrent=true;
					nextLevelOpened=true;
				}
			}
		}
		
		bool lastLevelDone=levelsDone[nLevels]==1;
		bool beatOneLastLevel=levelsDone[nLevels+1]==1;
		bool beatChampionship=levelsDone[nLevels+2]==1;
		
		// Levels up to the crew count open with the world, and later ones only once the first boss
		// entry is done. The loop leaves S.currentLevel at nLevels-1.
		for(int i=0;i<nLevels;i++)
		{
			S.currentLevel=i;//and accidentally, it also militates for "latest open level"
			if(i<=crewsMembers[S.worldNumber-1])
			{
				bool worldOpen=true;//just so this one is always open, might accidentally unlock a world
				// World 2 needs world 1's final byte and world 3 needs world 2's.
				if(S.worldNumber==2)
					worldOpen=S.levelsDone1[S.levelsDone1.Length-1]==1;
				if(S.worldNumber==3)
					worldOpen=S.levelsDone2[S.levelsDone2.Length-1]==1;
				currentMap.FindChild("Level"+i).GetComponent<LevelClicked>().Initialize(worldOpen);
			}
			if(i>crewsMembers[S.worldNumber-1])
				currentMap.FindChild("Level"+i).GetComponent<LevelClicked>().Initialize(lastLevelDone);
		}
		
		//bosses here
		currentMap.FindChild("Level"+nLevels).GetComponent<LevelClicked>().done=lastLevelDone;
		currentMap.FindChild("Level"+(nLevels+1)).GetComponent<LevelClicked>().done=beatOneLastLevel;
		currentMap.FindChild("Level"+(nLevels+2)).GetComponent<LevelClicked>().done=beatChampionship;
		
		// The first boss unlocks when every level up to the crew count is done. The second unlocks
		// when the remaining nLevels-1 minus crew count levels are done: for world 1 that is
		// 11-1-5, so 5.
		bool proBossUnlocked=proLevelsDone==crewsMembers[S.worldNumber-1];
		bool amazingBossUnlocked=amazingLevelsDone==(nLevels-1-crewsMembers[S.worldNumber-1]);
		
		currentMap.FindChild("Level"+nLevels).GetComponent<LevelClicked>().Initialize(proBossUnlocked,true);
		currentMap.FindChild("Level"+(nLevels+1)).GetComponent<LevelClicked>().Initialize(amazingBossUnlocked,true);
		// The last boss needs both earlier boss entries done.
		currentMap.FindChild("Level"+(nLevels+2)).GetComponent<LevelClicked>().Initialize(lastLevelDone&&beatOneLastLevel,true);
   }
   #endregion
   #region functionality
   /// <summary>
   /// A tap on a different level closes the old one and opens the new one. A tap on the selected
   /// closed level opens it. A tap on the selected open level starts a race if it is unlocked and
   /// came within 0.2 seconds of the previous tap; otherwise it closes the level.
   /// </summary>
   void LevelClick(LevelClicked nextLevel)
   {
   		if(selectedLevel)
   		{
   			if(selectedLevel==nextLevel)
   			{
   				if(nextLevel.opened)
   				{
   					if(nextLevel.unlocked&&(Time.time-timeClicked)<.2f)
   					{
   						DoRace();
   					}else
   					{
   						nextLevel.Close();
   					}
   				}else
   				{
   					nextLevel.Open();
   				}
   			}else
   			{
   				selectedLevel.Close();
   				nextLevel.Open();
   			}
   		}else
   		{
   			nextLevel.Open();
   		}
   		
   		if(nextLevel.isBoss)
   		{
   			PlaySound("boss");
   		}else if(nextLevel.unlocked)
   		{
   			PlaySound("regular");
   		}else
   		{
   			PlaySound("locked");
   		}
   		
   		timeClicked=Time.time;
   		
		// Reads the number after the first five characters of the object name, so Level12 gives
		// 12.
		int levelNumber=int.Parse(nextLevel.name.Substring(5));
		selectedLevel=nextLevel;
		S.currentLevel=levelNumber;
		
		// The race button is enabled only when the selected level is both open and unlocked.
		ChangeRaceButtonStatus(nextLevel.opened && selectedLevel.unlocked); 
		if(nextLevel.opened)
		{
			opponentDetails.Appear();
		}else
		{
			opponentDetails.Disappear();
		}
   }
   
   public void ChangeRaceButtonStatus(bool isOn)
   {
   		raceButton.isEnabled=isOn;
   }
   
   /// <summary>
   /// It returns early for the current world or while a change is still running. Otherwise it
   /// records the previous and next worlds for CameraEventHandler before S.worldNumber changes,
   /// fades the GUI out and activates the secondary camera object.
   /// </summary>
   public void ChangeWorld(int _worldNumber)
   {
   		if(S.worldNumber==_worldNumber)
   			return;
   		if(alreadyTweening)
   			return;
   		alreadyTweening=true;
   		PlaySound("mapchange");
   		CameraEventHandler.prevWorld=S.worldNumber;
   		CameraEventHandler.nextWorld=_worldNumber;
   		
   		S.worldNumber=_worldNumber;
   		
   		TweenAlpha.Begin(allGUI,0.4f,0);
   		
   		secondaryCameraObj.SetActive(true);
   		SetWorldColors();
   		
   		opponentDetails.Disappear();
   }
   
   public void MapFadeIn()
   {
   		Initialize();
   }
   
   public void DoMore()
   {
   		S.DoMore();
   }

   void SetWorldColors()
   {
   		// Assumes zonesLabel has at least three entries, one per world.
   		for(int i=0;i<3;i++)
   		{
   			if(i==S.worldNumber-1)
   			{
   				zonesLabel[i].color=Color.white;
   			}else
   			{
   				zonesLabel[i].color=new Color(.53f,.53f,.53f);
   			}
   		}
   }
   #endregion
   #region sound
   /// <summary>
   /// An unmatched name leaves the previous clip set and plays it again.
   /// </summary>
   void PlaySound(string soundString)
   {
   		switch (soundString)
   		{
   			case "boss":
   				audio.clip =audioBoss;
   				break;
   			case "regular":
   				audio.clip=audioRegular;
   				break;
   			case "locked":
   				audio.clip=audioLocked;
   				break;
   			case "race":
   				audio.clip=audioRaceButt;
				break;
			case "mapchange":
   				audio.clip=audioMapChange;
   				break;
   			case "click":
   				audio.clip=audioClick;
   				break;
   		
   		}
   		audio.enabled = true;
        audio.Play();
   }
   #endregion
   #region animation/events
   void HidePopUp()
	{
	}
		
   /// <summary>
   /// Rebuilds the map for the new world, fades the panels in over 0.4 seconds and hides the
   /// secondary camera when those fades end.
   /// </summary>
   public void AnimationDone()
   {
   		Initialize();
   		TweenAlpha.Begin(top,0.4f,1);
   		TweenAlpha.Begin(bottom,0.4f,1);
   		TweenAlpha.Begin(opponentDetails.goIn,0.4f,1);
   		Invoke("HideTransition",0.4f);
   }
   
   void HideTransition()
   {
   		secondaryCameraObj.SetActive(false);
   }
   #endregion
   #region buttons
   public void DoBack()
   {
   		if(movedFromThisScene)
   		{
   			Debug.Log("it has already begin");
   			return;
   		}
   		movedFromThisScene=true;
   		PlaySound("click");
   		S.GoBack();
   }
   
   public void DoRace()
   {
   		// Gas is checked before the scene flag, so with no gas the refill popup still appears
   		// after a scene change has begun.
   		if(S.gas<=0)
   		{
   			popUp.Show("YOU DON'T HAVE ANY GAS","DoRefill"," ","REFILL");
   			return;
   		}
   		
   		if(movedFromThisScene)
   		{
   			Debug.Log("it has already begin");
   			return;
   		}
   		movedFromThisScene=true;
   		// A race costs gas only once world 1 is finished, which matches the free refill in Start.
   		if(S.levelsDone1[S.levelsDone1.Length-1]==1)
   			S.gas--;
   		PlaySound("race");
   		loadingManager.Initialize();
   }
   
   public void DoShop()
   {
   		if(movedFromThisScene)
   		{
   			Debug.Log("it has already begin");
   			return;
   		}
   		// S.ChangeScreen with Shop only records lastScreen and loads nothing, so this path leaves
   		// the flag unset.
   		S.ChangeScreen(S.screens.Shop);
   }
   #region refill
   public void DoRefill()
   {
   		
   		Invoke("WaitAndRefill",0.5f);
   }
   
   void WaitAndRefill()
   {
   		if(S.gas==5)//impossible scenario but...
   		{
   			popUp.Show("YOUR GAS IS ALREADY FULL!"," "," "," ");
   			return;
   		}
   		popUp.Show("ARE YOU SURE YOU WANT TO REFILL FOR 10.000 COINS?","ConfirmRefill"," "," ");
   }

   /// <summary>
   /// A refill costs 10000 coins and sets gas to 5; with too few coins it prompts for the shop 0.6
   /// seconds later instead.
   /// </summary>
   void ConfirmRefill()
   {
   		if(S.money<10000)
   		{
   			Invoke("WaitAndPromptShop",0.6f);
   			return;
   		}
   		S.money-=10000;
   		S.gas=5;
		UpdateMoneyAndGas();
   }
   void FreeRefill()
   {
   		S.gas=5;
		UpdateMoneyAndGas();
   }
   
   void WaitAndPromptShop()
   {
   		popUp.Show("YOU DON'T HAVE ENOUGH COINS","DoShop"," ","SHOP");
   }
   void UpdateMoneyAndGas()
   {
   		// The format groups thousands, so 26500 shows as 26,500 and 0 shows as 0.
   		moneyLabel.text=S.money.ToString("###,###,##0");
   		gasManager.Initialize();
   		S.Save();
   }
   #endregion
   
   public void DoGarage()
   {
   		if(movedFromThisScene)
   		{
   			Debug.Log("it has already begin");
   			return;
   		}
   		movedFromThisScene=true;
   		PlaySound("click");
   		S.ChangeScreen(S.screens.Garage);
   }
   #endregion
	
}
