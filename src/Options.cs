/*
 * Drives the options panel. Show resets the button layout, refreshes the toggle labels and starts
 * a staggered entrance of vignette, title, background, arrows and buttons. Each toggle flips a
 * flag on S, rewrites the labels and saves through UpdateToggles, then sends a GA design event.
 * Reset asks for confirmation through the TSPop popup, whose yes path sends ConfirmReset by name
 * to the popup's scripts object. Hide slides the panel right, and ForeverHide, called by iTween at
 * the end, deactivates it and puts it back at the origin for the next Show.
 */
using UnityEngine;
using System.Collections;

public class Options : MonoBehaviour 
{
	public TSPop popUp;
	
	public UILabel sound;
	public UILabel music;
	public UILabel quality;
	
	public GameObject bg;
	public GameObject title;
	public GameObject vignette;
	public GameObject arrowUp;
	public GameObject arrowDown;
	
	public GameObject[] buttons;
	
	public void Show()
	{
		gameObject.SetActive(true);
		UpdateToggles();
		
		for (int i=0; i<buttons.Length; i++)
		{
			// Buttons are stacked 60 units apart from y 80 downward (80, 20, -40, ...). This
			// clears any offset left by an earlier tween before TweenButtons animates them in from
			// below.
			buttons[i].transform.localPosition = new Vector3(0, 80 - i*60);
		}
		
		
		FadeVignette();
		
		TweenTitle();
		StartCoroutine(TweenBg());
		TweenArrows();
		TweenButtons();
		

		// Springs the scrollable child of bg back to the top whenever the panel opens.
		SpringPanel.Begin(bg.transform.GetChild(0).gameObject, new Vector3(0,0), 100);
	}
	
	public void Hide()
	{
		TweenAlpha.Begin(vignette, 0.5f, 0);
	
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.5f);
		hash.Add("islocal", true);
		hash.Add("x", 920);
		hash.Add("oncomplete", "ForeverHide");
		iTween.MoveTo(gameObject, hash);
	}
	
	public void SoundToggle()
	{
		S.soundOn = !S.soundOn;
		UpdateToggles();
		
		if (!S.soundOn)
			GA.API.Design.NewEvent("SoundOFF");
	}
	
	public void MusicToggle()
	{	
		S.musicOn = !S.musicOn;
		UpdateToggles();
		MusicHandler.ShutDownFromButton();

		
		if (!S.musicOn)
			GA.API.Design.NewEvent("MusicOFF");
	}
	
	public void QualityToggle()
	{	
		S.qualityOverwritten = true;
		S.qualityHigh = !S.qualityHigh;
		UpdateToggles();
		
		
		if (S.qualityHigh)
			GA.API.Design.NewEvent("Quality:HIGH");
		else 
			GA.API.Design.NewEvent("Quality:LOW");

	}
	
	public void Reset()
	{
		// The single-space no argument tells TSPop to send nothing when the player refuses.
		popUp.Show("ARE YOU SURE YOU WANT TO RESET THE PROGRESS?", "ConfirmReset", " ");
	}
	
	void ConfirmReset()
	{
		Debug.Log("ConfirmReset");
		S.ResetToDefault();
		UpdateToggles();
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
	
	IEnumerator TweenBg()
	{	
		bg.GetComponent<UIWidget>().alpha = 0;
		// The background stays invisible for half a second, as long as the vignette fade, before
		// it slides and fades in.
		yield return new WaitForSeconds(0.5f);
		
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.5f);
		hash.Add("islocal", true);
		hash.Add("y", 185);
		iTween.MoveFrom(bg, hash);
		
		
		TweenAlpha.Begin(bg, 0.5f, 1);
	}
	
	void TweenArrows()
	{
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.5f);
		hash.Add("delay", 0.7f);
		hash.Add("islocal", true);
		hash.Add("y", 0);
		iTween.MoveFrom(arrowUp, hash);
		iTween.MoveFrom(arrowDown, hash);
	}
	
	void TweenButtons()
	{
		Hashtable hash =   new Hashtable();
		hash.Add("time", 0.5f);
		hash.Add("delay", 0.7f);
		hash.Add("islocal", true);
		hash.Add("y", -150);
		foreach (GameObject button in buttons)
		{
			// The delay grows before each move, so starting from 0.7 the first button moves at 0.9
			// s and each next one 0.2 s later.
			hash["delay"] = ((float)hash["delay"])+0.2f;
			// Stopping any running tween first keeps a reopened panel from stacking moves on the
			// same button.
			iTween.Stop(button);
			iTween.MoveFrom(button, hash);
		}
	}

	void UpdateToggles()
	{
		sound.text = S.soundOn ? "SOUND: ON" : "SOUND: OFF";
		music.text = S.musicOn ? "MUSIC: ON" : "MUSIC: OFF";
		quality.text = S.qualityHigh ? "QUALITY: HIGH" : "QUALITY: LOW";
		
		// Every toggle and the reset pass through here, so each change is saved at once.
		S.Save();
	}
	
	
	void ForeverHide()
	{
		gameObject.SetActive(false);
		transform.localPosition = Vector3.zero;
	}
	
	public void ScrollUp()
	{
		SpringPanel.Begin(bg.transform.GetChild(0).gameObject, new Vector2(0,0), 8);
	}
	
	public void ScrollDown()
	{
		// Scroll targets are 0 and 58 on the child of bg; the last argument is the spring
		// strength.
		SpringPanel.Begin(bg.transform.GetChild(0).gameObject, new Vector2(0,58), 8);
	}
}
