/*
 * Controls one level marker on the map and its visible state. Initialize picks which child visuals
 * show from the done, unlocked, boss and current flags, and stores lockedBossNumber for the
 * details panel. OnClick hands this marker to the "_Scripts" object's LevelClick handler. Open and
 * Close drive two circle transforms with iTween scale and rotation tweens. Those tweens call back
 * AnimateCircle2, which starts a looping pulse, or CloseForever, which stops the circle and hides
 * it.
 */
using UnityEngine;
using System.Collections;

public class LevelClicked : MonoBehaviour
{
	public UI2DSprite crewIcon;
	public Transform unlockedTransf;
	public GameObject lockedTransf;
	public Transform doneTransf;
	public Transform selectedTransf;
	public Transform circle1;
	public Transform circle2;
	
	[HideInInspector]
	public bool opened=false;
	[HideInInspector]
	public bool done=false;
	[HideInInspector]
	public bool closing=false;
	[HideInInspector]
	public bool unlocked=false;
	[HideInInspector]
	public int lockedBossNumber;
	[HideInInspector]
	public bool isBoss;
	[HideInInspector]
	public bool isCurrent=false;
	
	public void Initialize(bool _unlocked, bool _isBoss = false)
	{

		// A completed level is always treated as unlocked, whatever the caller passes.
		if(done)
		{
			_unlocked=true;
		}
		isBoss = _isBoss;
		unlocked = _unlocked;
		
		doneTransf.gameObject.SetActive (done);
		// The plain unlocked marker is for unlocked, unfinished, non-boss levels only; bosses show
		// the crew icon instead.
		unlockedTransf.gameObject.SetActive (!done && !isBoss && unlocked);
		// Circles start collapsed so that Open can grow them from nothing.
		circle1.localScale = Vector3.zero;
		circle2.localScale= Vector3.zero;
		if(isCurrent && unlocked)
		{
			selectedTransf.gameObject.SetActive(true);
			selectedTransf.localScale = Vector3.one;
		}
		if(isBoss)
		{
			doneTransf.localPosition = new Vector3(14f, -23f);
			crewIcon.gameObject.SetActive(true);
			// In world 1, an unlocked boss uses crewLabels[0] and a locked one uses crewLabels[3].
			if(unlocked)
				crewIcon.sprite2D = CitySelect.crewLabels[S.worldNumber-1];
			else
				crewIcon.sprite2D = CitySelect.crewLabels[S.worldNumber+2];
			
			// Keeps the texture's aspect at a fixed height of 72. A 100x144 texture gives a ratio
			// of 0.5 and a width of 50.
			double aspectRatio = 72f / crewIcon.sprite2D.texture.height;
			int finalWidth = (int) (crewIcon.sprite2D.texture.width * aspectRatio);
			crewIcon.width = finalWidth;
			crewIcon.height = 72; 
			
			// Parses everything after the first five characters of the object name, so a name like
			// "Level12" gives 12; a non-numeric tail throws.
			int number = int.Parse(name.Substring(5));
			// With 10 levels, number 9 gives 0 and numbers 7 or 8 give 1. Other numbers leave the
			// field unchanged.
			if(number == S.levelsDone.Length-1)
			{
				lockedBossNumber=0;
			}
			else if(number >= S.levelsDone.Length-3)
			{
				lockedBossNumber=1;
			}
		}
		else
		{
			crewIcon.gameObject.SetActive(false);
			// OpponentDetails uses this value as the index into its locked-message texts.
			lockedBossNumber=2;
			lockedTransf.SetActive(!unlocked);
		}
	}
	
	
	public void OnClick()
	{
		// Clicks do nothing from world 2 onward.
		if(S.worldNumber >=2)
			return;
		GameObject.Find("_Scripts").SendMessage("LevelClick", this, SendMessageOptions.RequireReceiver);
	}
	
	
	//animations
	public void Open()
	{
		closing=false;
		opened=true;
		selectedTransf.gameObject.SetActive(true);
		selectedTransf.localScale = Vector3.one;
		AnimateCircle(circle1);
		AnimateCircle(circle2);
	}
	
	public void Close()
	{
		if(closing)
			return;
		// closing stops a second Close from restarting the shrink tweens while one call is
		// running.
		closing=true;
		opened=false;
		AnimateCircle(circle1, false);
		AnimateCircle(circle2, false);
		// ChangeFlag runs at once, not when the tween ends. It hides the selection marker unless
		// this is the current level.
		ChangeFlag();
	}
	private void ChangeFlag()
	{
		if(!isCurrent)
			selectedTransf.gameObject.SetActive(false);
		closing=false;
	}
	private void AnimateCircle(Transform circle, bool open = true)
	{
		Vector3 myScale;
		Vector3 myAxis;
		// Circle1 spins around +z and any other circle around -z, so the pair counter-rotate.
		if(circle.name == "Circle1")
			myAxis = new Vector3(0,0,+1);
		else
			myAxis = new Vector3(0,0,-1);
		
		if(open)
			myScale = Vector3.one;
		else
			myScale = Vector3.zero;
		
		Hashtable args = new Hashtable();
		args.Add("time", 1.1f);
		args.Add("scale", myScale);
		args.Add("oncompleteparams", circle);
		args.Add("oncompletetarget", gameObject);
		// Closing stops the running scale tween first so the two tweens don't compete. It then
		// shrinks linearly in 0.3 s before CloseForever hides the circle.
		if(!open)
		{
			iTween.Stop(circle.gameObject, "sca");
			args.Add("easetype", iTween.EaseType.linear);
			args["time"] = 0.3f;
			args.Add("oncomplete", "CloseForever");
		}
		else
		{
			args.Add("easetype", iTween.EaseType.easeOutElastic);
			args.Add("oncomplete", "AnimateCircle2");
			circle.gameObject.SetActive(true);
		}
		
		iTween.ScaleTo(circle.gameObject , args);
		
		// A separate looping rotation: Circle1 takes 1.1 s per turn and the other circle 1.5 s.
		args = new Hashtable();
		if(circle.name == "Circle1")
			args.Add("time", 1.1f);
		else
			args.Add("time", 1.5f);
		args.Add("amount", myAxis);
		args.Add("islocal", true);
		args.Add("easetype", iTween.EaseType.linear);
		args.Add("looptype", iTween.LoopType.loop);
		iTween.RotateBy(circle.gameObject, args);
	}
	
	private void AnimateCircle2(Transform circle)
	{
		Hashtable args = new Hashtable();
		args.Add("time", 1.7f);
		args.Add("x", 0.7f);
		args.Add("y", 0.7f);
		args.Add("easetype", iTween.EaseType.linear);
		args.Add("looptype", iTween.LoopType.pingPong);
		// Pingpong swings the scale between 1 and 0.7 every 1.7 s until CloseForever stops it.
		iTween.ScaleTo(circle.gameObject, args);
	}
	
	private void CloseForever(Transform circle)
	{
		// Stopping with no type ends every tween on the circle, including the endless rotation and
		// pulse.
		iTween.Stop(circle.gameObject);
		circle.gameObject.SetActive(false);
	}
}
