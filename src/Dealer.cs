/*
 * Runs the dealer screen: buying, selling, popups and the animated switch between cars. A change
 * waits for the camera animation and eases the pivot back to its rest rotation. Reversed then
 * plays the camera, showroom, light and car animations in alternating directions and swaps the
 * model 1.1 seconds later. Update notices when the pivot animation ends, re-enables camera control
 * and retries if the selection changed meanwhile. Popups disable DealerCameraMove until HidePopUp.
 */
using UnityEngine;
using System.Collections;

public class Dealer : MonoBehaviour {
	public CarSelect carList;
	public GameObject carGO;
	public Transform bodyIn;
	public GameObject reflexion;
	public PopUp popUp;
	public Animator showroom;
	public Animator efectLumina2;
	public Animation cameraAnim;
	public Animator car;
	public Transform cameraPivot;
	public DealerGUIHandler gui;
	public AudioClip regularClick;


	Vector3 lastKnownPos;
	/// <summary>
	/// Flipped by every Reversed call. It starts true, so the first change plays forward.
	/// </summary>
	bool played = true;

	// Use this for initialization
	void Start () {
		S.currentScreen = S.screens.Dealer;

		lastKnownPos = cameraPivot.eulerAngles;
		
		ChangeCarObject();
	}

	bool usedToPlay;

	/// <summary>
	/// usedToPlay holds last frame's state, so this block runs only on the frame the pivot
	/// animation stops.
	/// </summary>
	void Update(){

		if(usedToPlay && !cameraPivot.animation.isPlaying){

			lastKnownPos = cameraPivot.eulerAngles;

			cameraPivot.gameObject.SendMessage("Enable",SendMessageOptions.RequireReceiver);
			
			if(bodyIn.GetChild(0).name !=  "Masina_"+(S.selectedCar+1))
				ChangeCar();
		}
		usedToPlay = cameraPivot.animation.isPlaying;
	}

	public void BuyCar(){
		if(DealerCameraMove.interfaceHidden) {Debug.Log("hiudden");return;}

		// Pressing buy on an owned car becomes a sell prompt.
		if(CheckIfAlreadyOwned()){
			SellCar();
			return;
		}

		// Index 2 of a catalog entry is its price, and index 0 is the car number.
		int price = (int)Variables.cars[S.selectedCar][2];
    
		if(S.money < price){
            ShowPopUp("YOU DON'T HAVE ENOUGH COINS\nIT COSTS [ffba00]"+price+" COINS[-] AND YOU ONLY HAVE [ed1010]"+S.money+"[-].");
			return;
        }

		GA.API.Design.NewEvent("BuyCar",(float)(S.selectedCar+1));

        // Money is deducted only after the balance check above.
        S.ownedCars.Add((ArrayList)Variables.cars[S.selectedCar].Clone());
        S.money -= price;
		S.ChangeScreen(S.screens.Garage);
	}

	public void DoShop(){
		S.ChangeScreen(S.screens.Shop);
	}	

	public void SellCar(){
		int price = (int)S.getCarProperty(S.car.price);
		// ConfirmSellCar is passed by name as the yes action.
		ShowPopUp("Are you sure you want to sell this car for "+price+" COINS?",
		              "ConfirmSellCar");
	}

	void ConfirmSellCar(){
		carList.HideOwnedLabel(S.selectedCar);
		Purchases.SellCar();
		gui.UpdateGUI();
	}

	public void ShowPopUp(string message, string yesFunction = " ", string noFunction = " ", string yesLabel = " " ){
	
		DealerCameraMove.popUpIsOn = true;
		cameraAnim.gameObject.GetComponent<DealerCameraMove>().enabled = false;

		popUp.Show(message,yesFunction,noFunction, yesLabel);
	}

	public void ChangeCar(){
		
		// Skipped while the camera animation runs; Update retries once the pivot animation stops.
		if(cameraAnim.isPlaying)
			return;
		if(bodyIn.GetChild(0).name == "Masina_"+(S.selectedCar+1)) return;

		cameraPivot.GetComponent<DealerCameraMove>().enabled = false;

		// Within 0.01 of the rest rotation, the animation starts at once. Otherwise iTween rotates
		// the pivot back at speed 100 and calls Reversed on completion.
		float dif = Vector3.Distance( cameraPivot.eulerAngles, lastKnownPos);

		if(dif < 0.01f){
			Reversed();
		}else{
			Hashtable args = new Hashtable();
			
			args.Add("rotation",lastKnownPos );
			args.Add("EaseType",iTween.EaseType.linear);	
			args.Add("speed",100);
			args.Add("oncomplete","Reversed");
			args.Add("oncompletetarget",gameObject);

			iTween.RotateTo(cameraPivot.gameObject, args);
		}

	}

	public void ClickSound(){
		audio.PlayOneShot(regularClick);
	}

	void ChangeCarObject(){
		reflexion.SendMessage("ChangeCar",SendMessageOptions.RequireReceiver);
		carGO.SendMessage("ChangeCar",SendMessageOptions.RequireReceiver);

		gui.UpdateGUI();
	}

	void Reversed(){
		
		played = !played;

		// The model swap lands 1.1 seconds in, whichever direction the animation plays.
		Invoke("ChangeCarObject",1.1f);

		if(played){
			// Speed -1 starting from the clip's end plays it backwards; the Animators start at
			// normalized time 1 for the same reason.
			cameraAnim["Animatie_Camera_Dealer"].speed = -1;
			cameraAnim["Animatie_Camera_Dealer"].time = cameraAnim["Animatie_Camera_Dealer"].length;
			
			cameraAnim.Play("Animatie_Camera_Dealer");
			cameraAnim.enabled = true;
	
			showroom.speed = -1;
			showroom.enabled = true;
			showroom.Play(0,0, 1);
			
			efectLumina2.speed = -1;
			efectLumina2.Play(0,0, 1);
			efectLumina2.enabled = true;
			
			car.speed = -1;
			car.Play(0,0, 1);


		}
		else{

			cameraAnim["Animatie_Camera_Dealer"].speed = 1;
			
			cameraAnim.Play("Animatie_Camera_Dealer");
			cameraAnim.enabled = true;
	
			showroom.speed = 1;
			showroom.Play(0);
			showroom.enabled = true;

			Debug.Log(showroom);
			
			efectLumina2.speed = 1;
			efectLumina2.Play(0);
			efectLumina2.enabled = true;
			
			car.speed = 1;
			car.Play(0);
			car.enabled = true;
		}
	}


	public void DoBack(){
		CheckSelectedCarIsOwned();
		S.GoBack();
	}
	void HidePopUp(){
		DealerCameraMove.popUpIsOn = false;

		cameraAnim.gameObject.GetComponent<DealerCameraMove>().enabled = true;
	}

	public void DoGarage(){
		if(DealerCameraMove.interfaceHidden) {Debug.Log("hiudden");return;}
		
		if(S.ownedCars.Count==0){
			ShowPopUp("YOU HAVE TO BUY A CAR"," "," "," ");
			return;
		}
		CheckSelectedCarIsOwned();
		S.ChangeScreen(S.screens.Garage);


	}

	void CheckSelectedCarIsOwned(){
		bool temp = false;
		// If the selected car isn't owned, falls back to the last owned one. For owned cars 3 and
		// 7 with car 6 selected, car 7 (index 6) is selected. Nothing changes when no cars are
		// owned.
		for(int i=S.ownedCars.Count-1;i>=0;i--){
			if( (int)S.ownedCars[i][0] == S.selectedCar+1){
				temp = true; break;
			}
		}

		if(!temp && S.ownedCars.Count > 0){
			S.selectedCar = (int)S.ownedCars[S.ownedCars.Count-1][0] - 1;
		}
	}



	public static bool CheckIfAlreadyOwned(){
		for(int i=0;i<S.ownedCars.Count;i++){
			if( (int)S.ownedCars[i][0] == S.selectedCar+1){
				return true;
			}
		}
		return false;
	}

}
