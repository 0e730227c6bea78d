/*
 * Shows a row of colour swatches for the body, brake or wheel category and sends the picked colour
 * to the Garage. ChangePannel either slides a visible panel out and chains into Appear through
 * iTween's oncomplete, or calls Appear directly. Appear loads the palette, raises the background
 * and swatches, and schedules the marker through PrepareSelected. A click comes from ColorClicked
 * into SelectedItem, which unselects the previous swatch, moves the marker and tells Garage.
 * HidePannel slides the panel out and deactivates it.
 */
using UnityEngine;
using System.Collections;

public class Colors : MonoBehaviour 
{
	const byte wholeListDelay = 1;
	const int posIn = 37;
	const int posOut = -95;
	
	public Garage main;
	/// <summary>
	/// This is the x position of the swatch the marker sits over. Appear or SelectedItem sets it,
	/// and SelectedIconAppear reads it.
	/// </summary>
	static float ics;
	
	string currentCateg = string.Empty;
	public UI2DSprite selectedItem;
	/// <summary>
	/// This is the child index of the selected swatch. Child 0 is not a swatch, so palette entry n
	/// is child n+1.
	/// </summary>
	int currentColor;
	Color[] colorsPallet;

	void Start()
	{
		gameObject.SetActive(false);
	}
	
	public void ChangePannel(string currentCategory)
	{
		iTween.Stop(gameObject);
		
		//We're gonna need this variable in SelectedItem() so we can load the colors appropriately.
		currentCateg = currentCategory;
		
		//Check if the object is active (it'll be here only when a new Category is clicked)
		if (gameObject.activeInHierarchy)
		{
			// If the panel is still up, above y -242, ChangeBG slides it out and Appear runs when
			// that finishes.
			if(transform.localPosition.y > -242)
			{
				ChangeBG();
				return;
			}
		}
		Appear();
	}
	
	void Appear()
	{
		PrepareColors();
		ShowBG();
		
		PrepareSelected(justStarted: true);
		selectedItem.alpha = 0;
		selectedItem.GetComponent<TweenAlpha>().enabled = false;
		
		Hashtable hashTable = new Hashtable();
		hashTable.Add("time", 1);
		hashTable.Add("islocal", true);
		hashTable.Add("y", -28.2f);
		hashTable.Add("easetype", iTween.EaseType.easeOutBack);
		hashTable.Add("delay", 0.15f + wholeListDelay);
		
		for(int i = 1; i < transform.childCount; i++)
		{
			// Swatches rise one after another: swatch 3 starts after 1 + 0.45 = 1.45 seconds.
			hashTable["delay"] = wholeListDelay + (0.15f * i);
			
			transform.GetChild(i).localPosition = new Vector3(transform.GetChild(i).localPosition.x, -220);
			iTween.Stop(transform.GetChild(i).gameObject);

			// Only the selected swatch's tween carries the oncomplete. The keys are removed right
			// after, so later swatches reuse the table without them.
			if(currentColor == i)
			{
				hashTable.Add("oncomplete", "SelectedIconAppear");
				hashTable.Add("oncompletetarget", gameObject);
				ics = transform.GetChild(i).localPosition.x;
			}
			iTween.MoveTo(transform.GetChild(i).gameObject, hashTable);
			hashTable.Remove("oncomplete");
			hashTable.Remove("oncompletetarget");
		}
	}
	
	public void SelectedItem(int currentItem = -1, float _ics = 0)
	{
		if(currentColor != -1)
			transform.GetChild(currentColor).GetComponent<ColorClicked>().Unselect();
		
		ics = _ics;
		currentColor = currentItem;
		PrepareSelected(justStarted: false);

		// Subtracting one turns the child index back into a palette index.
		main.ChangeColor(currentColor - 1);
	}

	public void HidePannel()
	{
		iTween.Stop(gameObject);
		Invoke("WaitAndHide", 0.05f);
	}
	
	void WaitAndHide()
	{
		Hashtable hashTable = new Hashtable();
		hashTable.Add("time", 0.5f);
		hashTable.Add("islocal", true);
		hashTable.Add("y", posOut);
		hashTable.Add("oncomplete", "Disappear");
		iTween.MoveTo(gameObject,	hashTable);
	}
	
	void PrepareSelected(bool justStarted)
	{
		TweenAlpha.Begin(selectedItem.gameObject, 0.5f, 0);
		// Cancelling first leaves one pending reveal: 0.5 seconds after a click, or 2.3 seconds on
		// first appearance.
		CancelInvoke("SelectedIconAppear");
		if (!justStarted)
			Invoke("SelectedIconAppear", 0.5f);
		else
		{
			Invoke("SelectedIconAppear", 2.3f);
			// On first appearance the selected swatch is set to height 90 at once, with no tween.
			TweenHeight.Begin(transform.GetChild(currentColor).GetComponent<UI2DSprite>(), 0, 90);
		}
	}
	
	void PrepareColors()
	{
		if(currentCateg == "BODY COLOR")
		{
			colorsPallet = Variables.carColors;
			// The stored property is zero-based, while swatch children start at 1.
			currentColor = (int)S.getCarProperty(S.car.carColor) + 1;
		}
		else if(currentCateg == "BRAKE PADS")
		{
			colorsPallet = Variables.brakeColors;
			currentColor = (int)S.getCarProperty(S.car.brakeColor) + 1;
		}
		else if(currentCateg == "WHEELS")
		{
			colorsPallet = Variables.wheelColors;
			currentColor = (int)S.getCarProperty(S.car.wheelColor) + 1;
		}
		
		//Load colors (we don't do this in one pass because it's not certain that the new category will have the same number of colors and it's really not that long of a loop to complicate it for tiny performance benefits)
		for(int i = 1; i < transform.childCount; i++)
		{
			// Children beyond the palette length are hidden. Shown swatches get their colour and
			// are reset to height 60, which clears an earlier selection.
			if (i <= colorsPallet.Length)
			{
				GameObject currentColorGO = transform.GetChild(i).gameObject;
				currentColorGO.SetActive(true);
				currentColorGO.GetComponent<UI2DSprite>().color = colorsPallet[i - 1];
				currentColorGO.GetComponent<UI2DSprite>().height = 60;
			}
			else
				transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	void SelectedIconAppear()
	{
		// Before fading in, the marker is placed at the stored x and y 15.
		selectedItem.transform.localPosition = new Vector3(ics, 15);
		TweenAlpha.Begin(selectedItem.gameObject, 0.5f, 1);
	}
	
	void ShowBG()
	{
		gameObject.SetActive(true);
		Hashtable hashTable = new Hashtable();
		hashTable.Add("time", 1);
		hashTable.Add("islocal", true);
		hashTable.Add("easetype", iTween.EaseType.easeOutBack);
		hashTable.Add("y", posIn);
		
		transform.localPosition = new Vector3(transform.localPosition.x, posOut);
		
		iTween.MoveTo(gameObject, hashTable);
	}
	void ChangeBG()
	{
		Hashtable hashTable = new Hashtable();
		hashTable.Add("time", 0.5f);
		hashTable.Add("islocal", true);
		hashTable.Add("easetype", iTween.EaseType.linear);
		hashTable.Add("y", posOut);
		hashTable.Add("oncomplete", "Appear");
		
		iTween.MoveTo(gameObject, hashTable);
	}
	void Disappear()
	{
		gameObject.SetActive(false);
	}
}
