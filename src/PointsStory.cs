/*
 * Draws a row of page dots plus a highlight dot on the current page. Initialize spaces the dots 50
 * units apart, centered on the parent, and puts the highlight on the first. UpdatePoints shrinks
 * the highlight to zero, and iTween then calls MoveSelected with the same index to jump the
 * highlight there and grow it back.
 */
using UnityEngine;
using System.Collections;

public class PointsStory : MonoBehaviour 
{
	public GameObject empty;
	public GameObject selected;
	private Transform selectedPoint;
	
	float jumate;
	float distanceBetweenThem = 50;
	
	public void Initialize(int totalPoints)
	{
		// A single page gets no dots and no highlight, so selectedPoint stays unset and
		// UpdatePoints cannot be used.
		if (totalPoints == 1)
			return;

		// This is half the row length: with 3 points, jumate is 50 and the dots sit at -50, 0 and
		// 50.
		jumate = (totalPoints-1)*0.5f*distanceBetweenThem;
		
		for (int i=0; i<totalPoints; i++)
		{
			GameObject go = Instantiate(empty) as GameObject;
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			go.transform.localEulerAngles = Vector3.zero;
			
			float pos = distanceBetweenThem*i;
			go.transform.localPosition = new Vector3(pos - jumate, 0);
		}
		
		selectedPoint = (Instantiate(selected) as GameObject).transform;
		selectedPoint.parent = transform;
		selectedPoint.localScale = Vector3.one;
		selectedPoint.localEulerAngles = Vector3.zero;
		selectedPoint.localPosition = new Vector3(-jumate, 0);
		
		UpdatePoints(0);
		
	}
	
	public void UpdatePoints(int currentPoint)
	{
		Hashtable hash =   new Hashtable();		
			hash.Add("time",0.2f);
			hash.Add("oncomplete","MoveSelected");
			hash.Add("easetype",iTween.EaseType.linear);
			hash.Add("oncompletetarget",gameObject);
			hash.Add("oncompleteparams",currentPoint);
			hash.Add("scale", Vector3.zero);
		
			
			iTween.Stop(selectedPoint.gameObject);
			iTween.ScaleTo(selectedPoint.gameObject, hash);
	}
	
	void MoveSelected(int currentPoint)
	{
		// Index 2 with 3 points gives x = 100 - 50 = 50, the last dot.
		selectedPoint.localPosition = new Vector3(currentPoint*distanceBetweenThem - jumate, 0);
		
		Hashtable hash =   new Hashtable();		
			hash.Add("time",0.3f);
			hash.Add("oncomplete","MoveSelected");
			hash.Add("oncompletetarget",gameObject);
			hash.Add("oncompleteparams",currentPoint);
			hash.Add("scale", Vector3.one);
		
			iTween.ScaleTo(selectedPoint.gameObject, hash);
	}

}
