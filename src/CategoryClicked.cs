/*
 * Handles a click on one category row. It reports the row's number and y position to the
 * Categories component two levels up, and on first selection it slides the label and punches the
 * icon.
 */
using UnityEngine;
using System.Collections;

public class CategoryClicked : MonoBehaviour 
{
	string[] cat = {"SHARKWING", "WHEELS", "VENT", "SPOILER", "STICKERS", "BODY COLOR", "BRAKE PADS", "ENGINE", "NITRO", "TURBO", "SUSPENSION", "TIRES", "WEIGHT"};
	
	[HideInInspector]
	public bool selected = false;
	float xFrom;
	float xTo;
	
	// Use this for initialization
	void Start () 
	{
		xFrom = transform.GetChild(0).localPosition.x;
		xTo = xFrom + 20;
	}
	
	void OnClick()
	{
		if (GarajCameraMove.interfaceHidden)
			return;
		
		// The row number is read from the name after its first four characters and indexes cat
		// one-based.
		int item = int.Parse(name.Substring(4));
		
		//If we are trying to reclick an already selected appearance category:
		if(selected && item <= 7)
			return;
		
		transform.parent.parent.GetComponent<Categories>().SelectedItem(cat[item - 1], item, transform.localPosition.y);
				
		// Rows above 7 can be clicked again to repeat SelectedItem, but they skip the tweens.
		if(selected)
			return;
	
		TweenLabel();
		TweenIcon();
		selected = true;
	}
		
	public void Unselect()
	{
		if (!selected)
			return;
		
		TweenLabel();
		selected = false;
	}
	
	void TweenLabel()
	{
		Hashtable ht = new Hashtable();
		ht.Add("islocal", true);
		ht.Add("time", 0.7f);
		ht.Add("x", xTo);
		// Because this reads selected before the caller flips it, the label moves out to xTo on
		// select and back to xFrom on unselect.
		if (selected)
			ht["x"] = xFrom;
		
		iTween.MoveTo(transform.GetChild(0).gameObject, ht);
	}
	
	void TweenIcon()
	{
		Hashtable ht = new Hashtable();
		ht.Add("time", 2);
		ht.Add("z", 90);
		
		iTween.PunchRotation(transform.GetChild(1).gameObject, ht);
	}
}
