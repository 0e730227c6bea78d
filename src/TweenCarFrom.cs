/*
 * One frame after Start, sets up the object's TweenPosition to slide in from width units left of
 * its current position, then enables it.
 */
using UnityEngine;
using System.Collections;

public class TweenCarFrom : MonoBehaviour 
{
	void Start () 
	{
		StartCoroutine(WaitAndTween());
	}

	public int width = 444;
	IEnumerator WaitAndTween()
	{
		// Waiting until the end of the frame means the position read as the target is the one held
		// after that frame.
		yield return new WaitForEndOfFrame();
		
		TweenPosition tw = GetComponent<TweenPosition>();
		if (tw)
		{						
			tw.to = transform.localPosition;
			tw.from = new Vector3(transform.localPosition.x - width , transform.localPosition.y);
			tw.enabled = true;
		}		
	}
}
