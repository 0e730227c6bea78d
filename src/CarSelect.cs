/*
 * Drives a scroll list with one child per car, where the one-based car number is the child index.
 * Start marks owned and unlocked entries, announces newly unlocked cars, selects the current car
 * through its ClickedCar and springs the list into view. The arrow buttons move the list by fixed
 * snapped steps. CarSelected stores the choice, asks Dealer to swap the model and enables buying
 * only for unlocked cars.
 */
using UnityEngine;

public class CarSelect : MonoBehaviour {
	public float treshold = 0.01f;

	/// <summary>
	/// Upper bound for currentBatch.
	/// </summary>
	const int lastBatch = 8;
	const int totalCars = 35;

	UIScrollView scroll;

	public int currentBatch;

	public Transform selected;
	public Dealer dealer;
	public UIButton buyButton;

	public AudioClip changeCarSound;

	bool upwardsArrow;
	int lastUnlockedCar;

	// Use this for initialization
	void Start () {
		scroll = GetComponent<UIScrollView>();


		int max = S.ownedCars.Count;
		for(int i=0;i<max;i++){
			// Index 0 of each owned entry holds the one-based car number, which matches the child
			// index.
			transform.GetChild((int)S.ownedCars[i][0]).GetChild(0).gameObject.SetActive(true);
		}
		
		lastUnlockedCar = GetLasUnlockedCar();
		
		// Only a rise since the stored count shows the popup and sets the rate flag. Storing the
		// new count prevents repeats.
		if(lastUnlockedCar > S.unlockedCars){
			if(lastUnlockedCar - S.unlockedCars == 1)
				dealer.ShowPopUp("CONGRATULATIONS!\n YOU JUST UNLOCKED A NEW CAR!"," "," "," ");
			else
				dealer.ShowPopUp("CONGRATULATIONS!\n YOU JUST UNLOCKED "+(lastUnlockedCar - S.unlockedCars)+" NEW CARS!"," "," "," ");
			
			Garage.willShowRate = true;
			
			S.unlockedCars = lastUnlockedCar;
		}

		// For entries 1 to lastUnlockedCar, the second child is hidden and the third child's
		// sprite becomes fully opaque.
		for(int i=1;i<= lastUnlockedCar;i++){
			transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
			transform.GetChild(i).GetChild(2).GetComponent<UI2DSprite>().alpha = 1;
		}

		transform.GetChild(S.selectedCar + 1).GetComponent<ClickedCar>().OnClick();
		// Example: lastUnlockedCar 8 springs the list to y = 4*95+6 = 386.
		SpringPanel.Begin(gameObject, new Vector3(40,(lastUnlockedCar-4)*95+6), 100);	
	}
	/// <summary>
	/// Checks the last three entries of levelsDone3, then levelsDone2, then levelsDone1, and
	/// returns the first match's count. With no match it returns 4. If only levelsDone2's last
	/// entry is set, it returns 25. Each array needs at least three entries.
	/// </summary>
	public static int GetLasUnlockedCar(){

		if(S.levelsDone3[S.levelsDone3.Length-1] ==1)
			return totalCars;
		else if(S.levelsDone3[S.levelsDone3.Length-2] ==1)
			return totalCars - 1;
		else if(S.levelsDone3[S.levelsDone3.Length-3] ==1)
			return totalCars - 5;
		else if(S.levelsDone2[S.levelsDone2.Length-1] ==1)
			return totalCars - 10;
		else if(S.levelsDone2[S.levelsDone2.Length-2] ==1)
			return totalCars - 11;
		else if(S.levelsDone2[S.levelsDone2.Length-3] ==1)
			return totalCars - 17;
		else if(S.levelsDone1[S.levelsDone1.Length-1] ==1 )
			return totalCars - 22;
		else if(S.levelsDone1[S.levelsDone1.Length-2] ==1 )
			return totalCars - 23;
		else if(S.levelsDone1[S.levelsDone1.Length-3] ==1 )
			return totalCars - 27;
		
		return totalCars - 31;

	}
	
	public void CarSelected(int selectedCar, Vector3 position){
		// selectedCar here is one-based and comes from the entry name. It is stored zero-based.
		selected.localPosition = new Vector3(selected.localPosition.x, position.y+24);

		S.selectedCar = selectedCar-1;
		
		PlaySound();
		
		dealer.ChangeCar();

		buyButton.isEnabled = (selectedCar <= lastUnlockedCar);
	}

	public void _upArrow(){
		dealer.ClickSound();
		upwardsArrow = true;
		UpdateScroll();
	}

	public void _downArrow(){
		dealer.ClickSound();
		upwardsArrow = false;
		UpdateScroll();
	}

	/// <summary>
	/// Momentum beyond treshold steps currentBatch, clamped to 0..lastBatch. The list then moves
	/// 383 and snaps to a multiple of 383 within 0..2946. From y 400 going down, 783/383 rounds to
	/// 2, giving 766; going up, 17 rounds to 0.
	/// </summary>
	void UpdateScroll(){

		if(scroll.currentMomentum.y > treshold)
			currentBatch = Mathf.Min(lastBatch, currentBatch + 1);

		if(scroll.currentMomentum.y < -treshold)
			currentBatch = Mathf.Max(0, currentBatch - 1);

		int moveValue = upwardsArrow ? -383 : 383;

		int now = (int)transform.localPosition.y + moveValue;
		now = 383 * Mathf.RoundToInt((float)now/383);

		now = Mathf.Max(0, now);
		now = Mathf.Min(2946, now);
		SpringPanel.Begin(scroll.panel.cachedGameObject, new Vector3(40,now), 8);
		// Clearing momentum stops the view drifting off the snapped position.
		scroll.currentMomentum = Vector3.zero;
	}
	
	public void HideOwnedLabel(int selectedCar){
		transform.GetChild(selectedCar+1).GetChild(0).gameObject.SetActive(false);
	}
	
	void PlaySound(){
		audio.PlayOneShot(changeCarSound);
	}





	
}
