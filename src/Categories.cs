/*
 * Slides the category rows of a scroll list in from the left, tracks which category is selected
 * and passes each selection on to the Garage and the camera. Initialize places and tweens every
 * visible row. Hide slides the whole list out, and its iTween oncomplete calls RestoreToInitialX,
 * which resets the list and runs Initialize again. CategoryClicked calls SelectedItem, which moves
 * a highlight marker to the clicked row.
 */
using UnityEngine;
using System.Collections;

public class Categories : MonoBehaviour 
{
	public Transform background;
	public Transform scroll;
	public Transform selectedItem;
	public Transform bodyIn;
	public Garage main;
	public GarajCameraMove cameraRotate;
	
	const float wholeListDelay = 0.2f;
	const int categoryHeight = 50;
	/// <summary>
	/// Static, so every instance shares one selection, and it keeps its value between uses; -1
	/// means nothing is selected, which Hide and SelectedItem check before unselecting.
	/// </summary>
	static int currentCategoryIndex = -1;
	[HideInInspector]
	public bool appearFromTheRight;
	
	float xFrom;
	float xTo;
	
	public void Initialize()
	{
		// Rows finish 5 units right of the background's tween target x, truncated to int, and
		// start 275 units further left.
		xTo = (int)background.GetComponent<TweenPosition>().to.x + 5;
		xFrom = xTo - 275;

		SpringPanel.Begin(scroll.gameObject, new Vector3(0, 0), 100);
		selectedItem.gameObject.SetActive(false);

		Hashtable hashTable = new Hashtable();
		hashTable.Add("time", 0.6f);
		hashTable.Add("islocal", true);
		hashTable.Add("x", xTo);
		hashTable.Add("easetype", iTween.EaseType.easeOutExpo);
		hashTable.Add("delay", wholeListDelay);

		// Maps each loop position to a child of scroll. Entry 0 is never read, and scroll must
		// have at most 14 children or the lookup runs past the table.
		byte[] rearrangedIndexes = {0, 8, 9, 10, 11, 12, 13, 2, 1, 4, 3, 5, 6, 7};
		int shownRows = 0; //So we can tween neatly even if spoiler is turned off
		for (int index = 1, l = scroll.childCount; index < l; index++)  //index starts from 1 because we want to skip Body
		{
			int currentIndex = rearrangedIndexes[index];
			GameObject currentItem = scroll.GetChild(currentIndex).gameObject;
			if (CheckForSkip(currentIndex))
			{
				currentItem.SetActive(false);
				continue;
			}
			else
				currentItem.SetActive(true);
			
			// Only children 8 and above toggle their child 2, shown when S.getCarProperty for the
			// child index minus 5 equals 1.
			if (currentIndex >= 8)
			{
				bool prem = ((int)S.getCarProperty((S.car)(currentIndex - 5)) == 1);
				currentItem.transform.GetChild(2).gameObject.SetActive(prem);
			}
			
			// Rows stack by visible position, not child index, so hidden rows leave no gaps: the
			// third shown row (shownRows 2) starts at y 57 and moves after 0.4 seconds.
			currentItem.transform.localPosition = new Vector3(xFrom, 157 + (-shownRows * categoryHeight));
			hashTable["delay"] = wholeListDelay + 0.1f * shownRows;
			// Stopping first keeps a repeated Initialize from stacking two tweens on one row.
			iTween.Stop(currentItem);
			iTween.MoveTo(currentItem, hashTable);
			
			shownRows++;
		}
	}
	
	bool CheckForSkip(int i)
	{
		bool noSharkwing = !CarBuild.shaVenSpo[0];
		bool noVents = !CarBuild.shaVenSpo[1];
		bool noSpoiler = !CarBuild.shaVenSpo[2];
		
		if (i == 1 && noSharkwing)
			return true;
		else if (i == 3 && noVents)
			return true;
		else if (i == 4 && noSpoiler)
			return true;
		return false;
	}
	
    public void Hide()
    {
        if(currentCategoryIndex != -1)
            scroll.GetChild(currentCategoryIndex).GetComponent<CategoryClicked>().Unselect();

        Hashtable hashTable = new Hashtable();
        hashTable.Add("time", 0.7f);
        hashTable.Add("easetype", iTween.EaseType.easeOutBack);
        hashTable.Add("x", -270);
        hashTable.Add("islocal", true);
		hashTable.Add("oncomplete", "RestoreToInitialX");
		hashTable.Add("oncompletetarget", gameObject);
        // Hide does not reset currentCategoryIndex; only the row's highlight is cleared.
        iTween.MoveTo(scroll.gameObject, hashTable);
    }
	
	void RestoreToInitialX()
	{
		scroll.localPosition = new Vector3(0, 200);
		Initialize();
	}
	
	public void SelectedItem(string currentCateg = " ", int currentIndex = -1, float pos = 0)
	{
		if(currentCategoryIndex != -1)
		{
			main.DeselectCat();
			scroll.FindChild("Item" + currentCategoryIndex).GetComponent<CategoryClicked>().Unselect();
		}
		
		currentCategoryIndex = currentIndex;
		main.SelectCategory(currentCateg, currentIndex);
		
		// Categories are one-based here, while the camera takes a zero-based position.
		cameraRotate.UpdateToPosition(currentIndex - 1);
		
		iTween.Stop(selectedItem.gameObject);
		selectedItem.gameObject.SetActive(true);
		// The marker starts 270 units left of its final x at the clicked row's y. WaitAndTween
		// slides it to -S.widthInPixels after 0.05 seconds.
		selectedItem.localPosition = new Vector3(-S.widthInPixels - 270, pos);
		Invoke("WaitAndTween", 0.05f);
		}
	
	public void ShowOwnedIcon()
	{
		// Requires a current selection, because GetChild(-1) throws.
		scroll.GetChild(currentCategoryIndex).GetChild(2).gameObject.SetActive(true);
	}
	
	void WaitAndTween()
	{
		Hashtable hashTable = new Hashtable();
		hashTable.Add("time", 0.3f);
		hashTable.Add("x", -S.widthInPixels);
		hashTable.Add("islocal", true);

		iTween.MoveTo(selectedItem.gameObject, hashTable);
	}
	
	public void SnapUp()
	{
		SpringPanel.Begin(scroll.gameObject, new Vector3(0, -14), 8);
	}
	public void SnapDown()
	{
		SpringPanel.Begin(scroll.gameObject, new Vector3(0, 300), 8);
	}
}
