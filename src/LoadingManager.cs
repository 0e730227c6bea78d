/*
 * Runs the loading overlay shown while the game switches to the race screen. Initialize keeps the
 * object across the scene change and picks either a boss description or the next rotating tip. It
 * then slides the character in from the left. When that slide ends, ChangeScreen switches to the
 * Game screen and freezes time. Update waits on real time, then reverses the animators, sends the
 * particles and character away and restores time. It destroys the object 1.9 s of game time later.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour 
{
	/// <summary>
	/// Reference time for Update. It holds real time until wentBack, then Time.time.
	/// </summary>
	private float startingTime;
	
	public Animator[] animators;
	public GameObject[] particles;
	public TextMesh nameLabel;
	public TextMesh titleLabel;
	public TextMesh message;
	public SpriteRenderer character;
	public Camera loadingCam;
	
	private bool wentBack=false;
	private float secondsToWaitInTotal = 2;
	
	
	private string[] messages = new string[]	{"For Hesus, cheating his way to success has always been a rule.\nWith corruption craved deep into\nthe drag race system,your only way of wining is to beat him\nwith his own weapons. Good luck!",
		"The ranch-grown red-neck, Randy, is borderline illegal,\nwith shady moves in unexpected places. Stay alert as he leaks oil\nstains behind him and smuggles illegal car parts\nfor a tunning job you never expected.", 
		"A sleek New-Yorker with Mafia connections, Bugsy has blended\nnasty trick moves into his native street race abilities.\nBe prepared for his gangster style\nand have him worn out by the end of the race.", 
		"Deep from the heart of Sicily, Feliciano is one of Mafia's\nfavorite drivers, and they won' be afraid to use some\nsleekly tricks to help him win. Be on the lookout for\ncheep corner cuts and if you beat him.", 
		"This Portuguese drag racer has a few tricks of his own.\nDon't let your guard down and never underestimate Miguel,\nthe speediest drag racer with the laid back attitude. ", 
		"Olaf, the Scandinavian, is not easily impressed.\nWith brute force, he'll do anything it takes to bust a move\nand  squeeze the best out of his car.\nYou'll have to use some tricks to beat this one!", 
		"Ganzorig is the sheer steel courage of the Mongolians\nand is literally afraid of nothing. But he's impulsive as well.\nHe'll drag race you to the limits of adrenaline,\nconfuse him with calculated strategies.", 
		"Bharata is a Korean veteran as far as Drag races go\nand has won many battles before. You need to come up with\nsomething new to ditch this smart guy!", 
		"Ashim is the limitless driver, that  always relays\non speed. His week point is in curves, where you need to cut\nhis way and make him lose control at those high speeds.\nKeep your cool and drive on!"};
	private string[] tips = new string[]	{"THE KEY TO A GOOD DRAG RACE IS A GOOD START\nWHEN THE RACE STARTS, YOUR RPM NEEDS\nTO BE IN THE GREEN ZONE", 
		"CHANGE THE GEARS WHEN THE NEEDLE\nIS IN THE GREEN ZONE.",
		"A PERFECT SHIFT IS AT THE END OF THE\nTHE GREEN ZONE. BUT BE AWARE NOT TO OVER REV",
		"WHEN THE NEEDLE REACHES RED ZONE,\nTHE ENGINE CUTS THE GAS, SO IT'S BETTER TO DO AN EARLY SHIFT\n THAN AN OVER REV",
		"YOU SHOULD USE THE NITRO AT THE END OF THE RACE\nAND KEEP THE BUTTON PRESSED UNTIL IT'S DONE",
		"UPGRADE AS SOON AS YOU HAVE THE COINS\nYOUR INVESTMENT WILL RETURN UPON SELLING",
		"IF YOU SELL YOUR CAR, YOU GET ALL THE\nINVESTMENT BACK SO DON'T BE AFRAID TO CHANGE CARS"
	};
	
	/// <summary>
	/// Static, so the tip rotation carries on across loading screens and each non-boss load shows
	/// the next tip.
	/// </summary>
	static int tip = 0;
	
	public  void Initialize()
	{
		gameObject.SetActive(true);
		// Survives the scene load that ChangeScreen starts.
		DontDestroyOnLoad(gameObject);
		startingTime = Time.realtimeSinceStartup;

		// Only the last three levels count as bosses. With 10 levels, that is levels 7, 8 and 9.
		bool isBoss = S.currentLevel > S.levelsDone.Length-4;
		if(isBoss)
		{
			byte firstBoss = (byte) (S.levelsDone.Length - 3);
			// Trace with 10 levels: world 1, level 7 gives 0, reversed to 8. World 3, level 9
			// gives 8, reversed to 0.
			int bossIndex = ( S.worldNumber - 1) * 3 + S.currentLevel - firstBoss;
			bossIndex = 8 - bossIndex;
			message.text = messages[bossIndex];
			// The character sprite file name is the same reversed index.
			character.sprite = Resources.Load<Sprite>("Characters/Characters-Loading/" + bossIndex);
			nameLabel.text = Variables.GetLevelDetails(Variables.level.opponentName, -1) as string;
			titleLabel.gameObject.SetActive(true);
			titleLabel.text = "Loading...";
	
		}
		else
		{
			// Wraps before reading, keeping tip inside the array.
			if(tip == tips.Length)
				tip = 0;
			message.text = tips[tip];
			message.transform.localPosition = new Vector3(18.705141f,message.transform.localPosition.y,message.transform.localPosition.z);
			tip++;
			nameLabel.text = "Loading...";
			titleLabel.gameObject.SetActive(false);
		}
		
		// World position of the screen's bottom-left corner at depth 8.28 in front of the loading
		// camera.
		Vector3 pos = loadingCam.ScreenToWorldPoint(new Vector3(0,0,8.279602f));
		character.transform.position = pos;
		
		var args = new Hashtable();
		args.Add("time", 0.5f);
		args.Add("delay", 0.2f);
		// With MoveFrom the character starts 8 units to the left and slides back to the corner.
		// ChangeScreen runs once the slide ends.
		args.Add("x",character.transform.position.x - 8);
		args.Add("oncomplete", "ChangeScreen");
		args.Add("oncompletetarget", gameObject);
		// Wide screens get a larger character; a 16:9 screen gives 1.78.
		float aspectRatio = (float)Screen.width/Screen.height;
		if(aspectRatio > 1.55f)
			character.transform.localScale = new Vector3(1.5f,1.5f,1.2f);
		iTween.MoveFrom(character.gameObject, args);
	}
	
	private void ChangeScreen()
	{
		S.ChangeScreen(S.screens.Game);
		// While timeScale is 0, Time.time stops, so the wait restarts on real time.
		Time.timeScale = 0;
		startingTime = Time.realtimeSinceStartup;
	}
	
	void Update () 
	{
		// Measured in real time because the game clock is frozen; fires 2 s after ChangeScreen.
		if(!wentBack && Time.realtimeSinceStartup - startingTime > secondsToWaitInTotal)  
		{
			foreach(Animator item in animators)
				item.speed = -1;
			foreach(GameObject particle in particles)
			{
				iTween.MoveBy(particle, new Vector3(50,0), 0.7f);
			}
			Hashtable args = new Hashtable();
			args.Add("time", 0.3f);
			args.Add("x", character.transform.position.x - 8);
			iTween.MoveTo(character.gameObject, args);
			// Time is restored before the reference switches to Time.time, so the next branch
			// counts 1.9 s of game time.
			Time.timeScale = 1;
			wentBack = true;
			startingTime = Time.time;
		}
		else if(wentBack && Time.time - startingTime > 1.9f) 
		{
			Destroy(gameObject);
		}
	}	
}
