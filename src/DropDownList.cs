/*
 * Fills a popup list with the names of the owned cars and switches the Garage to the car picked in
 * it. It also keeps a label reading position/count in step with the list. LateUpdate watches the
 * popup open and close and publishes that state in GarajCameraMove.dropDownIsOn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropDownList : MonoBehaviour 
{
	public UILabel numberlabel;
	public Garage main;
	
	UIPopupList list;
	
	bool isOpen;
	/// <summary>
	/// cars and carsIndexes run in parallel: entry i holds the name and the zero-based car index of
	/// ownedCars[i].
	/// </summary>
	List<string> cars;
	int[] carsIndexes;
	
	void Start()
	{
		cars = new List<string>(S.ownedCars.Count);
		carsIndexes = new int[S.ownedCars.Count];
		list = GetComponent<UIPopupList>();
		int count = S.ownedCars.Count;
		// With a single owned car the popup's collider and children 1 and 2 are turned off.
		if (count == 1)
		{
			GetComponent<BoxCollider> ().enabled = false;
			transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(2).gameObject.SetActive(false);
		}
		for(int i = 0; i < count; i++)
		{
			int car = (int)S.ownedCars[i][0] - 1;
			carsIndexes[i] = car;
			cars.Add(Variables.carNames[car]);
		}
		list.items = cars;
		list.value = Variables.carNames[(int)S.getCarProperty(S.car.carNumber) - 1];
		
		EventDelegate.Add(list.onChange ,new EventDelegate.Callback(ChangeValue));
		
		StartCoroutine(RefreshNumberLabel());
	}
	
	void LateUpdate()
	{
		//Check if DropDownList is opened
		if(list.isOpen)
		{
			// The flag detects edges, so the shared flag and label colour change once per open or
			// close, not every frame.
			if(!isOpen)
			{
				isOpen = true;
				GarajCameraMove.dropDownIsOn = isOpen;
				numberlabel.color = Color.white;
			}
		}
		else if(isOpen)
		{
			isOpen = false;
			GarajCameraMove.dropDownIsOn = isOpen;
			StartCoroutine(RefreshNumberLabel());
		}
	}
	
	void OnDisable()
	{
		CancelInvoke("CheckIfOpen");
	}
	
	IEnumerator RefreshNumberLabel()
	{
		yield return new WaitForSeconds(0.1f);
		
		string selectedText = list.value;
		// The third of five shows "3/5". A name not in the list gives IndexOf -1 and shows "0/n".
		int selectedIndex = cars.IndexOf(selectedText);
		
		numberlabel.color = new Color(0.65f, 0.65f, 0.65f);
		numberlabel.text = (selectedIndex + 1) + "/" + cars.Count;
	}
	
	public void ChangeValue()
	{
		string value = list.value;
		int valueIndex = cars.IndexOf(value);
		
		StartCoroutine(RefreshNumberLabel());

		// IndexOf returns the first match, so the chosen name is mapped through carsIndexes to the
		// car index.
		S.selectedCar = carsIndexes[valueIndex];
		main.ChangeCar();
	}
}
