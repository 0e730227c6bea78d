/*
 * Shows the replay-bonus panel. Show fills one entry per Variables.bonusForReplay value and colors
 * each entry by whether its day is past, current or still ahead. It then fades the panel and
 * vignette in and slides the title in from the left. HidePannel asks the scripts object to bring
 * the title buttons back, slides the panel up and fades the vignette out. iTween calls ReallyHide
 * when the move ends.
 */
using UnityEngine;
using System.Collections;

public class  Bonus : MonoBehaviour 
{
	
	/// <summary>
	/// Each entry needs child 0 (a marker shown for past days), child 1 (amount label), child 2
	/// (day label) and its own UIWidget. The array must hold at least as many entries as
	/// Variables.bonusForReplay.
	/// </summary>
	public Transform[] bonusDays;
	public GameObject vignette;
	public GameObject title;
	public GameObject scripts;

	
	
	public void Show(int consecutiveDay)
	{
		Initialize(consecutiveDay);
		gameObject.SetActive(true);
		FadeVignette();
		TweenTitle();
		
		// Alpha is zeroed before the tween so the panel fades in from invisible on every Show.
		GetComponent<UIPanel>().alpha = 0;
		TweenAlpha.Begin(gameObject, 0.5f, 1);
	}
	
	void Initialize(int consecutiveDay)
	{
		transform.localPosition = Vector3.zero;
		
		for (int i=0; i<Variables.bonusForReplay.Length; i++)
		{
			bonusDays[i].GetChild(1).GetComponent<UILabel>().text = Variables.bonusForReplay[i] + "";
			bonusDays[i].GetChild(2).GetComponent<UILabel>().text = "DAY#" + (i+1);
			
			// With consecutiveDay 2, entries 0 and 1 show the marker in white, entry 2 gets orange
			// amount text, and entries 3 and up are gray.
			if (i < consecutiveDay) // previous days are all green
			{
				bonusDays[i].GetChild(0).gameObject.SetActive(true);
				
				bonusDays[i].GetChild(1).GetComponent<UILabel>().color = Color.white;
				bonusDays[i].GetComponent<UIWidget>().color = Color.white;
				bonusDays[i].GetChild(2).GetComponent<UILabel>().color = Color.white;
			}
			
			else
			{
				bonusDays[i].GetChild(0).gameObject.SetActive(false);
				
				if (consecutiveDay == i) // current day label/timer is active
				{
					bonusDays[i].GetChild(1).GetComponent<UILabel>().color = new Color(255f/255, 186f/255, 0f/255);
					bonusDays[i].GetComponent<UIWidget>().color = Color.white;
					bonusDays[i].GetChild(2).GetComponent<UILabel>().color = Color.white;
				}
				else
				{
					bonusDays[i].GetChild(1).GetComponent<UILabel>().color = new Color(146f/255,146f/255,146f/255);
					bonusDays[i].GetComponent<UIWidget>().color = new Color(146f/255,146f/255,146f/255);
					bonusDays[i].GetChild(2).GetComponent<UILabel>().color = new Color(146f/255,146f/255,146f/255);
				}
			}
		}
	}
	
	
	void FadeVignette()
	{
		vignette.GetComponent<UIWidget>().alpha = 0;
		TweenAlpha.Begin(vignette, 0.5f, 1);
	}
	
	void TweenTitle()
	{
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.5f);
		hash.Add("delay", 0.2f);
		hash.Add("islocal", true);
		hash.Add("x", -1000);
		iTween.MoveFrom(title, hash);
	}
	
	public void HidePannel()
	{
		// RequireReceiver makes Unity report an error if nothing on scripts handles
		// TweenButtonsInNow.
		scripts.SendMessage("TweenButtonsInNow", SendMessageOptions.RequireReceiver);
		
		
		
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.4f);
		hash.Add("y", 570);
		hash.Add("islocal", true);
		// The panel stays active during the upward move and is deactivated only when iTween calls
		// ReallyHide at the end.
		hash.Add("oncomplete", "ReallyHide");
		iTween.MoveTo(gameObject, hash);
		
		
		TweenAlpha.Begin(vignette, 0.5f, 0);
	}
	
	void ReallyHide()
	{
		gameObject.SetActive(false);
	}
}
