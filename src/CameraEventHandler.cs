/*
 * Runs the map animation for a world change. On enable it places the map at the previous world's
 * position and enables the Animator 0.4 seconds later. The other handlers read the Animator's
 * current state. Outside Forward they tween the map to the next world's position, and inside
 * Forward they slide it slowly. In Backwards they stop the animation and call
 * CitySelect.AnimationDone.
 */
using System.Collections;
using UnityEngine;

public class CameraEventHandler:MonoBehaviour
{ 
	public CitySelect script;
	public GameObject map;
	public Vector3[] positions;
	public static int prevWorld;
	public static int nextWorld=1;
	Animator anim;
	
	void OnEnable()
	{
		anim=GetComponent<Animator>();
		anim.speed=1;
		// A prevWorld of 0 means no world change has set it yet, so the current world is used;
		// positions is indexed by world number minus one.
		if(prevWorld==0)
			prevWorld=S.worldNumber;
		
		map.transform.localPosition=positions[prevWorld-1];
		StartCoroutine(WaitAndStartAnimatng());
	}
	
	IEnumerator WaitAndStartAnimatng()
	{
		yield return new WaitForSeconds(0.4f);
		
		anim.enabled=true;
	}
	
	void OnComplete()
	{
		anim.SetTrigger("Reverse");
	}
	
	void OnStart()
	{
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Backwards"))
		{
			anim.speed=0;
			script.AnimationDone();
		}
	}
	
	void ChangeMapPos()
	{
		if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Forward"))
		{
			Hashtable hash=new Hashtable();
			hash.Add("time",0.5f);
			hash.Add("islocal",true);
       		hash.Add("easetype",iTween.EaseType.linear);
			hash.Add("position",positions[nextWorld-1]);
			iTween.MoveTo(map,hash);
		}
		
	}
	
	void SlideForward()
	{
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Forward"))
		{
			Hashtable hash=new Hashtable();
			hash.Add("time",12f);
			hash.Add("islocal",true);
       		hash.Add("easetype",iTween.EaseType.linear);
			hash.Add("position",new Vector3(-4.6355f,-17.72995f,-9.458452f));
			iTween.MoveTo(map,hash);
		}
	}
	
	void MapFlag()
	{
		
	}
}
