/*
 * Runs the title screen. After a 2.7 s wait it checks the replay bonus, credits the day's money,
 * and then either opens the bonus panel or slides the menu buttons and logo in. Escape closes, in
 * order, the bonus panel, the popup or the options panel, and otherwise asks whether to quit.
 * Confirming the quit sends ExitApp by name to the _Scripts object. Play picks the garage or the
 * dealer depending on whether any car is owned. Options and CloseOptions swap the buttons with the
 * options panel.
 */
using UnityEngine;
using System;
using System.Collections;

public class TitleScreen : MonoBehaviour 
{
	public GameObject[] buttons;
	
	public Options optionsPannel;
	public Bonus bonusPannel;
	
	bool started;
	
	void Start () 
	{
		S.currentScreen = S.screens.TitleScreen;
		StartCoroutine(Initialize());
	}
	
	
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Exit();
		}
	}
	
	IEnumerator Initialize()
	{
		yield return new WaitForSeconds(2.7f);
		
		// check for bonus
		int consecDays = CheckForReplayBonus(); 
		
		// The bonus panel is shown only when coming from the title screen and the day count is not negative;
		// otherwise the buttons come in at once.
		if (consecDays >= 0 && S.lastScreen == S.screens.TitleScreen)
		{
			bonusPannel.Show(consecDays);
		}
		else
		{
			TweenButtonsInNow();
			

		}
	}
	
	int CheckForReplayBonus()
	{
		int numberOfDays = 0;
		int toGive = 0;
		
		string timeDiffString = ReplayBonusManager.GetTimeDifference();
		// A string containing a colon is parsed from its second character onward and returned
		// without crediting any bonus.
		if (timeDiffString.Contains(":"))
		{
			int.TryParse(timeDiffString.Substring(1), out numberOfDays);
			return numberOfDays;
		}
		
		bool ok = int.TryParse(timeDiffString, out numberOfDays);
		if (!ok)
		{
			Debug.Log("string is: *"+timeDiffString+"*");
			return 0;
		}
		
		// Negative counts come back unchanged with no credit, and Initialize then skips the panel.
		if (numberOfDays < 0)
		{
			return numberOfDays;
		}
		
		// Calculate if the user is eligeble not not
		numberOfDays = Mathf.Min(numberOfDays, Variables.bonusForReplay.Length-1);
		toGive = Variables.bonusForReplay[numberOfDays];
		
		// The bonus is credited and saved here; the panel only displays it.
		S.money += toGive;
		S.Save();
		
		return numberOfDays;
	}
	
	
	
	public void Play()
	{
		// While DeviceChecking is enabled, Play is ignored for the first 6 s after startup.
		if ( GetComponent<DeviceChecking>().enabled && Time.time<6 )
			return;
		
		Debug.Log(S.ownedCars.Count);
		// When the car number read through S.getCarProperty exceeds 35, the first owned car is
		// removed before the screen is chosen.
		if (S.ownedCars.Count > 0 && (int)S.getCarProperty(S.car.carNumber) > 35)
		{
				S.ownedCars.RemoveAt(0);
		}
		if(S.ownedCars.Count > 0)
		{
			S.ChangeScreen(S.screens.Garage);
		}
		else
		{
			S.ChangeScreen(S.screens.Dealer);
		}
	}
	
	public void Options()
	{
		TweenButtonsOut();
		optionsPannel.Show();
	}
	
	public void CloseOptions()
	{
		TweenButtonsInNow();
		optionsPannel.Hide();
	}

	public void DoMore()
	{
		S.DoMore();
	}
	
	void TweenButtonsIn()
	{
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.5f);
		hash.Add("delay", 2.7f);
		hash.Add("islocal", true);
		hash.Add("y", -277);
		foreach (GameObject go in buttons)
		{
			// The logo moves to y 289 while the buttons go to -277.
			if (go.name == "Logo")
				hash["y"] = 289;
			else 
				hash["y"] = -277;
			
			// Growing the delay before the move starts the first item at 2.9 s.
			hash["delay"] = ((float)hash["delay"])+0.2f;
			
			iTween.MoveTo(go, hash);
		}
	}
	
	/// <summary>
	/// The bonus panel also calls this through SendMessage; setting started lets Escape take
	/// effect.
	/// </summary>
	void TweenButtonsInNow()
	{
		started = true;
		
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.5f);
		hash.Add("delay", 0.2f);
		hash.Add("islocal", true);
		hash.Add("y", -277);
		foreach (GameObject go in buttons)
		{
			if (go.name == "Logo")
				hash["y"] = 289;
			else 
				hash["y"] = -277;	
			
			iTween.MoveTo(go, hash);
			// Growing the delay after the move starts the first item at 0.2 s and each next one
			// 0.2 s later.
			hash["delay"] = ((float)hash["delay"])+0.2f;
		}
	}
	
	void TweenButtonsOut()
	{
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.5f);
		hash.Add("delay", 0f);
		hash.Add("islocal", true);
		hash.Add("y", -370);
		foreach (GameObject go in buttons)
		{
			if (go.name == "Logo")
				hash["y"] = -520;
			else 
				hash["y"] = -370;			
			
			hash["delay"] = ((float)hash["delay"])+0.2f;
			iTween.MoveTo(go, hash);
		}
	}

	void Exit()
	{
		// Escape is ignored until the buttons have come in, but for closing the bonus panel.
		if (!started && !bonusPannel.gameObject.activeInHierarchy)
			return;
		
		if  ( bonusPannel.gameObject.activeInHierarchy )
			bonusPannel.HidePannel();
		else if ( optionsPannel.popUp.gameObject.activeInHierarchy )
			optionsPannel.popUp.NoButton();
		else if ( optionsPannel.gameObject.activeInHierarchy )
			CloseOptions();
		else
			optionsPannel.popUp.Show("ARE YOU SURE YOU WANT TO EXIT?", "ExitApp", " ");
	}
	
	void ExitApp()
	{
		Application.Quit();
	}
}
