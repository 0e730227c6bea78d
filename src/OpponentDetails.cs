/*
 * Runs the slide-in panel that shows the selected opponent. Appear fills labels from the level
 * details and CitySelect.selectedLevel, then slides goIn to local x 300. On boss levels it then
 * runs ShowPic, which slides in a numbered portrait. Disappear slides the portrait and the panel
 * back out. It then calls either Hidden or Appear(true), which refreshes the panel. The shown flag
 * links the two: calling Appear while the panel is shown slides it out and back in with fresh
 * data.
 */
using UnityEngine;
using System.Collections;

public class OpponentDetails : MonoBehaviour 
{
	public Transform transIn;
	public GameObject goIn;
	public GameObject raceButton, prize, lockedLabel, difficultyLabel;
	public UILabel nameLabel, crewLabel;
	public UI2DSprite crewIcon, carIcon;
	public Sprite[] crewIcons;
	public UILabel performanceLabel;
	public ProgressBar performanceBar;
	public UILabel prizeLabel;
	
	private bool shown=false;
	
	public static int currentLevel=0;
	
	private bool isBoss = false;
	
	private Color[] difficultyColors = new Color[] {Color.green, Color.yellow, Color.red};
	private string[] difficultyTexts = new string[] {"EASY", "MEDIUM", "HARD"};
	
	private string[] lockedTexts = new string[] {"YOU NEED TO BEAT EVERYONE TO CHALLENGE THIS BOSS",
		"YOU NEED TO BEAT THE ENTIRE CREW TO CHALLENGE THIS BOSS", 
		"YOU NEED TO BEAT THE OTHER CREW AND THEIR BOSS"};
	
	private void Initialize()
	{
		// Parks the panel one screen width off to the left. The portrait goes back to -184, the
		// same off position that Disappear uses.
		transform.localPosition = new Vector3(-S.widthInPixels, 0);
		transIn.localPosition = new Vector3(0, transIn.localPosition.y);
		
		nameLabel.text = Variables.GetLevelDetails(Variables.level.opponentName, -1) as string;
		crewLabel.text =Variables.GetLevelDetails(Variables.level.crew, -1) as string;
		transIn.GetChild(0).GetChild(0).localPosition = new Vector3(-184, -209);
		// Same boss rule as the map: the last three levels of the world.
		isBoss = S.currentLevel > S.levelsDone.Length-4;
		crewIcon.sprite2D = crewIcons[GetCrewIconNumber()];
		// Sets only the width so the icon keeps its aspect at height 40. An 80x120 texture gives a
		// width of 26 after truncation.
		double aspectRatio = 40f / crewIcon.sprite2D.texture.height;
		int finalWidth = (int) (crewIcon.sprite2D.texture.width * aspectRatio);
		crewIcon.width = finalWidth;
		
		// Locked levels show only the locked label; the race button, prize and difficulty stay
		// hidden.
		raceButton.SetActive(CitySelect.selectedLevel.unlocked);
		prize.SetActive(CitySelect.selectedLevel.unlocked);
		lockedLabel.SetActive(!CitySelect.selectedLevel.unlocked);
		difficultyLabel.SetActive(CitySelect.selectedLevel.unlocked);

		lockedLabel.GetComponent<UILabel>().text = lockedTexts[CitySelect.selectedLevel.lockedBossNumber];
		
		int currentCar =  (int)Variables.GetLevelDetails(Variables.level.car, -1);
		Sprite sprite = Resources.Load<Sprite>("car icons/masina_icon_" + currentCar);
		carIcon.sprite2D = sprite;
		
		float opponentPower =  (float)Variables.GetLevelDetails(Variables.level.power, -1);
		// Shows power as a rounded percentage: 0.756 becomes 76.
		opponentPower *= 100;
		opponentPower = Mathf.Round(opponentPower);
		performanceLabel.text = "PERFORMANCE " + opponentPower;

		// The bar shows the default power for the car id taken from the level details.
		float defaultPlayerPower = (float)Variables.getDefaultProperty(S.car.power, currentCar);
		performanceBar.TweenTo(defaultPlayerPower, DealerGUIHandler.maxPerf, DealerGUIHandler.minPerf);
		
		int index = 0;

		// The gap between the opponent's power and the player's current car power. Locked levels
		// keep index 0, but their label is hidden anyway.
		float powerDifference = (float) Variables.GetLevelDetails(Variables.level.power , -1) - (float) S.getCarProperty(S.car.power);
		if(CitySelect.selectedLevel.unlocked)
		{
			index = GetDifficulty(powerDifference);
		}
		
		difficultyLabel.GetComponent<UILabel>().color = difficultyColors[index];
		difficultyLabel.GetComponent<UILabel>().text = "DIFFICULTY: \n" + difficultyTexts[index];
		
		prizeLabel.text = Variables.GetLevelDetails(Variables.level.prize, -1).ToString();
	}
	
	public void Appear(bool reAppear=false)
	{
		// Disappear's completion passes true here, which forces a fresh show even while shown is
		// still set.
		if(reAppear == true)
			shown = false;
		if(shown)
		{
			Disappear(true);
			return;
		}
		
		shown=true;
		
		Initialize();
		
		gameObject.SetActive(true);
		
		var args = new Hashtable();
		args.Add("time", 0.4f);
		args.Add("x", 300);
		args.Add("islocal", true);
		if(isBoss)
			args.Add("oncomplete", "ShowPic");
		else
			args.Add("oncomplete", "Shown");
		args.Add("oncompletetarget", gameObject);
		iTween.MoveTo(goIn, args);
	}
	private void ShowPic()
	{
		Transform bossTransf = transIn.GetChild(0).GetChild(0);
		byte firstBoss = (byte) (S.levelsDone.Length - 3);
		// Reverses the boss index into a rank. With 10 levels, world 1, level 7 is rank 9, and
		// world 3, level 9 is rank 1.
		int number = ( S.worldNumber - 1) * 3 + S.currentLevel - firstBoss;
		number = 9 - number;
		bossTransf.GetChild(0).GetComponent<UILabel>().text = number.ToString();
		// Map portraits are numbered from 0, so rank 9 loads file 8.
		Sprite charSprite = Resources.Load<Sprite>("Characters/Characters-Map/" + (number - 1));
		// Fixed width of 168 with the height scaled to match. A 336x504 texture gives a height of
		// 252.
		double aspectRatio = 168f / charSprite.texture.width;
		int finalHeight = (int) (charSprite.texture.height * aspectRatio);
		UI2DSprite picture = bossTransf.GetComponent<UI2DSprite>();
		picture.sprite2D = charSprite;
		picture.height = finalHeight;
		
		// English ordinal suffix: only 1, 2 and 3 are special.
		if(number == 1)
			bossTransf.GetChild(1).GetComponent<UILabel>().text = "ST";
		else if(number == 2)
			bossTransf.GetChild(1).GetComponent<UILabel>().text = "ND";
		else if(number == 3)
			bossTransf.GetChild(1).GetComponent<UILabel>().text = "RD";
		else
			bossTransf.GetChild(1).GetComponent<UILabel>().text = "TH";
		
		transIn.GetChild(0).gameObject.SetActive(true);
		bossTransf.localPosition = new Vector3(-184, -209);
		var args = new Hashtable();
		args.Add("time", 0.5f);
		args.Add("x", 0);
		args.Add("islocal", true);
		iTween.MoveTo(bossTransf.gameObject, args);
	}
	public void Disappear(bool reappearAfter = false)
	{
		var args = new Hashtable();
		args.Add("time", 0.4f);
		args.Add("x", -184);
		args.Add("islocal", true);
		iTween.MoveTo(transIn.GetChild(0).GetChild(0).gameObject, args);
		
		args = new Hashtable();
		args.Add("time", 0.4f);
		args.Add("x", 0);
		args.Add("islocal", true);
		args.Add("oncompletetarget", gameObject);
		if(reappearAfter)
		{
			args.Add("oncomplete", "Appear");
			// Passing true makes Appear skip the toggle and show the panel again.
			args.Add("oncompleteparams", true);
		}
		else
			args.Add("oncomplete", "Hidden");
		iTween.MoveTo(goIn, args);
	}
	
	private void Hidden()
	{
		// Cleared here so that the next Appear slides the panel in rather than out.
		shown=false;
		gameObject.SetActive(false);
	}
	
	
	private int GetDifficulty(float diffrence)
	{
		// Gaps below 0.15, including negative ones, are EASY; below 0.45 is MEDIUM. A gap of 0.3
		// gives MEDIUM, and 0.45 or more gives HARD.
		if(diffrence < 0.15f)
			return 0;
		if(diffrence < 0.45f)
			return 1;
		return 2;
	}
	
	private int GetCrewIconNumber()
	{	
		return S.worldNumber - 1;
	}
}
