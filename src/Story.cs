/*
 * Runs the story screen. Start slides in the character and label, advances S.introPoint, and shows
 * either that screen's text one line per page or, past the last screen, the closing message.
 * ContinueToStory steps through the pages and keeps the PointsStory dots in sync. Once the end is
 * reached, it leaves for the Dealer or Garage screen depending on S.introPoint. The store methods
 * forward to S.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Story : MonoBehaviour 
{
	public GameObject character;
	public GameObject label;
	public UIButton button;
	public PointsStory points;

	string[] screens = {
						"YOU FINISHED THE DEMO!\nCONGRATULATIONS!\n\nIF YOU WANT MORE GET IT ON YOUR PHONE OR TABLET"
						};

	string[] buttonLabel = {"NEXT", "LET'S DO IT", "CONTINUE"};

	
	string[] messages;
	int currentMessage;
	
	bool reachedTheEnd;
	
	
	void Start () 
	{
		
		Hashtable hash = new Hashtable();
		hash.Add("islocal", true);
		hash.Add("time", 0.6f);
		hash.Add("x", S.nguiWidth*0.5f);
		iTween.MoveFrom(character, hash);
		
		hash = new Hashtable();
		hash.Add("islocal", true);
		hash.Add("time", 0.6f);
		hash.Add("y", -666);
		iTween.MoveFrom(label, hash);
		
		
		
		// introPoint counts visits and is clamped to screens.Length. With one entry in screens, a
		// first visit from 0 already gives 1 >= 1 and shows the closing message.
		S.introPoint++;
		if (S.introPoint >= screens.Length)
		{
			S.introPoint = screens.Length;
			Debug.Log(S.introPoint);
			DoCongratulations();
			return;
		}
	
		// Screen n sits at index n-1; each line becomes one page, so blank lines become empty
		// pages.
		messages = screens[S.introPoint-1].Split('\n');
		points.Initialize(messages.Length);
		
		
		ChangeMessage();
		
	}
	
	public void itunes()
	{
		S.GetItOnItunes();
	}
	
	public void gplay()
	{
		S.GetItOnGooglePlay();
	}

	
	public void amazon()
	{
		S.GetItOnAmazon();
	}
	
	
	void ChangeMessage()
	{
		// Change label
		
		label.transform.GetComponent<UILabel>().text = messages[currentMessage];
		
		// Test if it's the end
		if (currentMessage == messages.Length-1)
		{
			// Change label
			if (S.introPoint < 2)
				button.transform.GetChild(0).GetComponent<UILabel>().text = buttonLabel[1];
			else
				button.transform.GetChild(0).GetComponent<UILabel>().text = buttonLabel[2];
			
			// From here on, ContinueToStory stops paging and leaves the screen instead.
			reachedTheEnd = true;
		}
		else
			button.transform.GetChild(0).GetComponent<UILabel>().text = buttonLabel[0];
		
	}
	
	void DoCongratulations()
	{
		label.transform.GetComponent<UILabel>().text = screens[screens.Length-1];
		button.transform.GetChild(0).GetComponent<UILabel>().text = buttonLabel[2];	
		reachedTheEnd = true;
	}
	
	public void ContinueToStory()
	{
		if (!reachedTheEnd)
		{
			currentMessage++;
			points.UpdatePoints(currentMessage);
			ChangeMessage();
		}
		else
		{
				Debug.Log(S.introPoint);
			if (S.introPoint == 1)
			{
				Debug.Log("1aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
			}
			else if (S.introPoint == 2)
			{
				// start the game
				S.currentLevel = 0;
				S.selectedCar = 0;
				S.ownedCars.RemoveAt(0);
				S.ownedCars = new List<System.Collections.ArrayList>();
				S.Save();
				S.ChangeScreen(S.screens.Dealer);
			}
			// end story
			else if (S.introPoint >= 3)
			{
				// Story 3 and later saves and goes to the garage.
				S.Save();
				S.ChangeScreen(S.screens.Garage);	
			}
			
		}
	}
}
