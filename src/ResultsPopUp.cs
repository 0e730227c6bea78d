/*
 * Shows the results screen. LevelFinished works out the prize when a level ends and banks it;
 * ShowResults fills in the texts and animates the title, rows and buttons with iTween. Shift
 * grades 1 to 4 in S.gearChanged set both the per-grade counts and the bonus money. IncreaseSum
 * counts the total up from displayedSum, and DoubleItUp banks the prize again and doubles the
 * shown total.
 */
using System.Collections;
using UnityEngine;

public class ResultsPopUp : MonoBehaviour {

	public GameObject results;
	public GameObject title;
	public GameObject vignette;
	public TextMesh titleText;
	public TextMesh subTitle;
	public TextMesh total;
	public TextMesh bonus;
	public Transform[] categories;
	public GameObject[] buttons;
	
	private bool won;
	private bool replayed;
	
	[HideInInspector]
	public bool mediabrixShown;
	
	private int bonusPrize;
	private int timesDoubled;
	public static int totalPrize;
	
	/// <summary>
	/// Indexed by shift grade 1 to 4; only grades 2 and 3 earn money, 50 and 100.
	/// </summary>
	private int[] prizePerGearChanges = new int[]{0,0,50,100,0};
	private string[] labelsInEachCategory = new string[]{"EARLY SHIFT","GOOD","PERFECT","OVER REV"};

	private int displayedSum;

	public void DoubleItUp(){
		timesDoubled++;
		// Banks the current prize once more, then doubles the shown total; the counter continues
		// from the sum already shown. Example: with 450, another 450 is banked and the counter
		// runs on to 900.
		S.money += totalPrize;
		S.Save();
		totalPrize *= 2;
		AnimateMoney();
		SetRetryButton();
	}
	
	public void LevelFinished(bool _won){
		
		mediabrixShown = false;
		// Vignette width follows the aspect ratio relative to 1.73; a 16:9 screen (about 1.78)
		// gives a scale of about 1.03.
		float aspectRatio = (float)Screen.width / Screen.height;
		aspectRatio /= 1.73f;
		vignette.transform.localScale = new Vector3(aspectRatio, 1f, 1f);
		won = _won;
		totalPrize = 0;

		if (won)
		{
			// bonusPrize is read only on a win. Gas comes with every second win, because
			// gotGasLastTime flips on each win and gas rises when the flag turns false.
			string prize = Variables.GetLevelDetails(Variables.level.prize, -1).ToString();
			bonusPrize = int.Parse(prize);
			replayed = S.levelsDone[S.currentLevel] == 1;
			S.levelsDone[S.currentLevel] = 1;
			S.gotGasLastTime = !S.gotGasLastTime;
			if (!S.gotGasLastTime)
			{
				S.gas++;
				Debug.Log("got gas? " + S.gas);
			}
		}
		totalPrize += bonusPrize;
		// Example: a bonus of 200 plus two grade-3 shifts and one grade-2 shift gives 200 + 100 +
		// 100 + 50 = 450, which is added to S.money and saved.
		for (int i = 0; i < S.gearChanged.Length; i++)
		{
			if (S.gearChanged[i] > 0)
			{
				totalPrize += prizePerGearChanges[S.gearChanged[i]];
			}
		}
		S.money += totalPrize;
		S.Save();
	}

	public void ShowResults ()
	{
		gameObject.SetActive(true);
		SetText();
		FadeVignette();
		TweenTitle();
		TweenResults();
		TweenSubTitle();
		Debug.Log(S.introPoint + " " + won + " " + S.currentLevel + " " + S.worldNumber + " " + !replayed);
		// On the first win of level 13, and of levels 11 or 12 below, only the middle button
		// stays. It is relabelled CONTINUE and renamed Continue or Dealer, the names that click
		// handling such as Touched matches on.
		if (S.currentLevel == 13 && won && !replayed)
		{
			buttons[0].SetActive(false);
			buttons[2].SetActive(false);
			buttons = new GameObject[]{buttons[1]};
			buttons[0].transform.GetChild(0).GetComponent<TextMesh>().text = "CONTINUE";
			buttons[0].name = "Continue";
		}
		
		if (S.currentLevel == 11 || S.currentLevel == 12)
		{
			if (won && !replayed)
			{
				buttons[0].SetActive(false);
				buttons[2].SetActive(false);
				buttons = new GameObject[]{buttons[1]};
				buttons[0].transform.GetChild(0).GetComponent<TextMesh>().text = "CONTINUE";
				buttons[0].name = "Dealer";
			}
		}

		// This runs after the button list may have shrunk, so the MORE GAMES relabel happens only
		// when three buttons remain.
		SetRetryButton();
		TweenButtons();
	}
	
	public void CrossedTheLine(){
		
	}
	
	public void MediabrixSucceded(){
		mediabrixShown = true;
	}
	
	private void Continue(){
		Debug.Log("continue");
		S.ChangeScreen(S.screens.Story);
	}

	private void SetText ()
	{
		total.text = "0";
		if (won)
		{
			title.transform.GetChild(0).GetComponent<TextMesh>().text = "YOU WON";
		}
		else
		{
			title.transform.GetChild(0).GetComponent<TextMesh>().text = "YOU LOST";
		}
		subTitle.text = "RESULTS";
		if (!S.gotGasLastTime && won)
		{
			bonus.text = bonusPrize + " + GAS";
		}
		else
		{
			bonus.text = bonusPrize.ToString();
		}
		int[] shiftsPerGrade = new int[4];
		int[] prizePerGrade = new int[4];
		for (int i = 0; i < S.gearChanged.Length; i++)
		{
			if (S.gearChanged[i] > 0)
			{
				// Grade g is counted in slot g - 1, the same slot as its label in
				// labelsInEachCategory.
				shiftsPerGrade[S.gearChanged[i] - 1]++;
				prizePerGrade[S.gearChanged[i] - 1] += prizePerGearChanges[S.gearChanged[i]];
			}
		}
		for (int j = 0; j < 4; j++)
		{
			Transform category = categories[j];
			category.GetChild(0).GetComponent<TextMesh>().text = shiftsPerGrade[j].ToString();
			category.GetChild(1).GetComponent<TextMesh>().text = prizePerGrade[j].ToString();
			category.GetChild(2).GetComponent<TextMesh>().text = labelsInEachCategory[j];
		}
	}

	private void FadeVignette ()
	{
	}

	private void TweenTitle ()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.5f);
		hashtable.Add("delay", 0.2f);
		hashtable.Add("islocal", true);
		hashtable.Add("x", -16);
		iTween.MoveFrom(title, hashtable);
	}

	private void TweenResults ()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.5f);
		hashtable.Add("delay", 0.5f);
		hashtable.Add("islocal", true);
		hashtable.Add("y", 2.8f);
		iTween.MoveFrom(results, hashtable);
		hashtable = new Hashtable();
		hashtable.Add("time", 0.5f);
		hashtable.Add("delay", 0.5f);
		hashtable.Add("alpha", 0);
		iTween.FadeFrom(results, hashtable);
	}

	private void TweenSubTitle ()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.5f);
		hashtable.Add("islocal", true);
		hashtable.Add("x", -15);
		hashtable.Add("delay", 0.1f);
		// Rows slide in one after another, each 0.1 s later; the Total row's tween ends by calling
		// AnimateMoney on this object.
		foreach (Transform row in results.transform)
		{
			hashtable["delay"] = (float)hashtable["delay"] + 0.1f;
			if (row.name == "Total")
			{
				hashtable.Add("oncomplete", "AnimateMoney");
				hashtable.Add("oncompletetarget", gameObject);
			}
			iTween.MoveFrom(row.gameObject, hashtable);
		}
	}

	private void AnimateMoney ()
	{
		// Starting the coroutine by name lets the previous count be stopped first, so only one
		// count runs.
		StopCoroutine("IncreaseSum");
		StartCoroutine("IncreaseSum");
	}

	private IEnumerator IncreaseSum ()
	{
		// Each frame adds 1/83 of the prize, at least 1, so the count takes about 83 frames. Any
		// overshoot is set back to the exact total.
		int increaseEveryCount = Mathf.Max(totalPrize / 83, 1);
		while (displayedSum < totalPrize)
		{
			displayedSum += increaseEveryCount;
			total.text = displayedSum.ToString();
			yield return null;
		}
		displayedSum = totalPrize;
		total.text = displayedSum.ToString();
		yield return new WaitForSeconds(0f);
	}

	private void TweenButtons ()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.5f);
		hashtable.Add("delay", 1.7f);
		hashtable.Add("islocal", true);
		hashtable.Add("y", -5.6f);
		// Buttons rise from y -5.6, the first after 1.9 s and each later one 0.2 s after the one
		// before.
		foreach (GameObject target in buttons)
		{
			hashtable["delay"] = (float)hashtable["delay"] + 0.2f;
			iTween.MoveFrom(target, hashtable);
		}
	}
	
	private void SetRetryButton ()
	{
		if (buttons.Length != 3) {
			return;
		}
		buttons[2].transform.GetChild(0).GetComponent<TextMesh>().text = "MORE GAMES";
		buttons[2].name = "DoMore";
	}
}
