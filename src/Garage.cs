/*
 * Runs the garage screen. Category buttons open the Parts or Colors panels, or go straight to a
 * Purchases upgrade. Part and colour picks are previewed on the CarBuild model and checked for
 * ownership, and a confirmed buy goes through a PopUp before Purchases charges for it. The current
 * choices live in static fields that are reloaded from the saved car, so leaving a category or
 * switching cars puts the saved look back. A car switch fades a black overlay in, swaps the model
 * in ChangeCarObject, then fades the overlay out.
 */
using UnityEngine;
using System.Collections;

public class Garage : MonoBehaviour {
	
	#region VARIABLES

	public CarBuild car;
	/// <summary>
	/// Parts reads these static selections too, and uses currentCateg to choose prices.
	/// currentCateg numbers categories 1 shark wing, 2 wheels, 3 vent, 4 spoiler and 5 stickers; 6
	/// and 7 are the two colour-only categories.
	/// </summary>
	public static int currentCateg, currentWheels, currentCarColor, currentSticker = 1, currentWheelColor, currentBrakeColor, currentSpoiler, currentVent, currentShark;
	public GameObject black;
	public Animation cameraAnim;
	public PopUp popUp;
	public Transform bodyIn, rotateable;
	
	public Renderer brakes;
	public Parts parts;
	public Colors colors;
	public Categories categories;
	public PerformanceBar performanceBar;

	public AudioClip garageToMap;
	public AudioClip regularClick;
	
	public static string currentCategName;
	public static bool willShowRate;
	public static bool offer1Available, offer2Available, offer3Available;

	private Purchases buy;
	private bool looks = false;



	#endregion



	#region FUNCTIONS
	
	/// <summary>
	/// Offers start unavailable on every load. With no owned car, a copy of the selected car's
	/// stock entry is added. With exactly one, selectedCar is rebuilt from the car's stored number
	/// minus one, so a stored 1 becomes index 0, and an index above 35 sends the player to the
	/// dealer instead.
	/// </summary>
	void Awake(){

		offer1Available = false;
		offer2Available = false;
		offer3Available = false;
		if(S.ownedCars.Count==0)
			S.ownedCars.Add((ArrayList)Variables.cars[S.selectedCar].Clone());
		else if(S.ownedCars.Count==1)
		{
			S.selectedCar = (int)S.getCarProperty(S.car.carNumber);
			S.selectedCar--;

			if(S.selectedCar>35)
				S.ChangeScreen(S.screens.Dealer);
		}

		buy = GetComponent<Purchases>();
		S.currentScreen = S.screens.Garage;
	}
	
	void DoRate () {
		S.neverAskAgain = true;
		S.RateGame();
	}
	
	void NeverAgain () {
		S.neverAskAgain = true;
	}

	/// <summary>
	/// Builds the first car 0.1 s after start, without the fade-in that ChangeCar uses;
	/// ChangeCarObject still fades the black overlay out at its end.
	/// </summary>
	void Start(){

		Invoke("ChangeCarObject", 0.1f);
	}

	/// <summary>
	/// Only the three colour categories react. Each applies the colour to the model and saves it to
	/// the car at once, so DeselectCat later reloads this same value.
	/// </summary>
	public void ChangeColor(int currentColor){
		audio.PlayOneShot(regularClick);
		if(currentCategName=="WHEELS"){
			currentWheelColor = currentColor;
			ChangeWheelColor();
			S.setCarProperty(S.car.wheelColor, currentWheelColor);
		}

		if(currentCategName=="BODY COLOR"){
			currentCarColor = currentColor;
			ChangeBodyColor();
			S.setCarProperty(S.car.carColor, currentCarColor);
		}

		if(currentCategName=="BRAKE PADS"){
			currentBrakeColor = currentColor;
			ChangeBrakeColor();
			S.setCarProperty(S.car.brakeColor, currentBrakeColor);
		}
	}

	/// <summary>
	/// Reapplies the current static colour indices to the model; DeselectCat loads those indices
	/// from the saved car before calling this.
	/// </summary>
	public void ChangeColorToDefault(){
		ChangeWheelColor();
		ChangeBodyColor();
		ChangeBrakeColor();
	}

	public void DoMore () {
		S.DoMore();
	}
	
	void ChangeWheels () {
		car.ChangeWheels(currentWheels);
		ChangeWheelColor();
	}
	
	/// <summary>
	/// Writes to sharedMaterials, so every renderer that uses this material changes colour, not
	/// only this body.
	/// </summary>
	void ChangeBodyColor () {
		bodyIn.GetChild(0).GetChild(0).renderer.sharedMaterials[0].color = Variables.getCarColor(false, currentCarColor);
	}

	void ChangeBrakeColor(){
		brakes.sharedMaterial.color = Variables.brakeColors[currentBrakeColor];
	}
	
	void ChangeWheelColor () {
		rotateable.GetChild(1).renderer.sharedMaterial.color = Variables.wheelColors[currentWheelColor];
	}
	
	/// <summary>
	/// The switch decides which panel opens, and the checks after it close the panel the category
	/// does not use. Colours stay open only for categories 2, 6 and 7, and parts only for 5 and
	/// below. Upgrade categories go straight to Purchases.BuyPart.
	/// </summary>
	public void SelectCategory(string currentCategory=" ", int currentIndex=-1){
		currentCateg = currentIndex;
		currentCategName = currentCategory;
		audio.PlayOneShot(regularClick);

		switch(currentCategName){
			case "SHARKWING":
				parts.ChangePannel(currentCateg);
				break;
			case "WHEELS":
				parts.ChangePannel(currentCateg);
				colors.ChangePannel(currentCategory);
				break;
			case "VENT":
				parts.ChangePannel(currentCateg);
				break;
			case "SPOILER":
				parts.ChangePannel(currentCateg);
				break;
			case "STICKERS":
				parts.ChangePannel(currentCateg);
				break;
			case "BODY COLOR":
				colors.ChangePannel(currentCategory);
				break;
			case "BRAKE PADS":
				colors.ChangePannel(currentCategory);
				break;
			case "SUSPENSION":
				buy.BuyPart();
				break;
			case "WEIGHT":
				buy.BuyPart();
				break;
			case "TURBO":
				buy.BuyPart();
				break;
			case "NITRO":
				buy.BuyPart();
				break;
			case "ENGINE":
				buy.BuyPart();
				break;
			case "TIRES":
				buy.BuyPart();
				break;
			default:
				Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
				break;
		}

		if(currentCateg!=2 && currentCateg!=6 && currentCateg!=7)
			colors.HidePannel();
		if(currentCateg>5)
			parts.HidePannel();		
	}

	/// <summary>
	/// partChanged starts at carNumber as a marker for "no part category". After the preview,
	/// potential performance is recalculated only for real part categories, so stickers and
	/// categories outside 1 to 5 skip CalculatePotential. Example: currentCateg 4 with part 3 sets
	/// currentSpoiler to 3, shows spoiler 3, and recalculates for the spoiler.
	/// </summary>
	public void SelectPart(int currentPart){

		S.car partChanged = S.car.carNumber;
		audio.PlayOneShot(regularClick);
		if(currentCateg==1){
			partChanged = S.car.shark;
			currentShark = currentPart;
			buy.CheckIfAlreadyOwned(S.car.shark, currentShark);
			car.ChangeShark(currentShark);
		}
		if(currentCateg==2){
			partChanged = S.car.jante;
			currentWheels = currentPart;
			buy.CheckIfAlreadyOwned(S.car.jante, currentWheels);
			ChangeWheels();
		}
		if(currentCateg==3){
			partChanged = S.car.vent;
			currentVent = currentPart;
			buy.CheckIfAlreadyOwned(S.car.vent, currentVent);
			car.ChangeVent(currentVent);
		}
		if(currentCateg==4){
			partChanged = S.car.spoiler;
			currentSpoiler = currentPart;
			buy.CheckIfAlreadyOwned(S.car.spoiler, currentSpoiler);
			car.ChangeSpoiler(currentSpoiler);
		}
		if(currentCateg==5){
			partChanged = S.car.sticker;
			currentSticker = currentPart;
			buy.CheckIfAlreadyOwned(S.car.sticker, currentPart);
			car.ChangeSticker(currentSticker);
		}

		if(partChanged==S.car.carNumber || partChanged==S.car.sticker)
			return;

		buy.CalculatePotential(partChanged);
	}

	/// <summary>
	/// Shows the saved part for the active category again, using the statics that SetCurrentParts
	/// has just reloaded; stickers are reset by passing -1 instead of the saved sticker.
	/// </summary>
	void ChangePartsToDefault(){
		if(currentCateg==1){
			car.ChangeShark(currentShark);
		}
		if(currentCateg==2){
			ChangeWheels();
		}
		if(currentCateg==3){
			car.ChangeVent(currentVent);
		}
		if(currentCateg==4){
			car.ChangeSpoiler(currentSpoiler);
		}
		if(currentCateg==5){
			car.ChangeSticker(-1);
		}		
	}

	/// <summary>
	/// Returns early when the shown body is already the selected car. The body's name from its
	/// eighth character on is parsed and reduced by one, so a tail of 4 matches selectedCar 3.
	/// </summary>
	public void ChangeCar(){
		if(bodyIn.childCount>0)
			if(S.selectedCar==int.Parse(bodyIn.GetChild(0).name.Substring(7))-1)
				return;
		audio.PlayOneShot(regularClick);
		categories.Hide();
		parts.HidePannel();
		colors.HidePannel();
		// ChangeCarObject is added to the fade's finish list and the first entry is marked
		// one-shot, so the swap runs once the overlay has faded fully black over 0.7 s.
		System.Collections.Generic.List<EventDelegate> list = black.GetComponent<TweenAlpha>().onFinished;
		EventDelegate.Add(list, new EventDelegate.Callback(ChangeCarObject));
		list[0].oneShot = true;
		black.SetActive(true);
		TweenAlpha.Begin(black, 0.7f, 1f);
	}

	public void RaceButton(){
		audio.PlayOneShot(garageToMap);
		StartCoroutine(DelayedRace());
	}


	/// <summary>
	/// Records the player's money as a GameAnalytics design event, then waits 0.99 s after the
	/// garageToMap clip starts before switching to city select.
	/// </summary>
	IEnumerator DelayedRace(){
		GA.API.Design.NewEvent("Money", S.money);
		yield return new WaitForSeconds(0.99f);
		S.ChangeScreen(S.screens.CitySelect);
	}

	public void ExitGarage(){
		audio.PlayOneShot(regularClick);
		S.GoBack();
	}

	public void GoToDealer(){
		audio.PlayOneShot(regularClick);
		S.ChangeScreen(S.screens.Dealer);
	}

	public void DoShop(){
	}
	
	public void NotEnoughMoneyPopUp (int price) {
		// Coin amounts are wrapped in NGUI colour tags, where [-] ends the colour. The blank
		// strings are the same placeholders that ShowPopUp uses as defaults.
		ShowPopUp("YOU DON'T HAVE ENOUGH COINS\nIT COSTS [ffb400]"+price+" COINS[-] AND YOU ONLY HAVE [ed1010]"+S.money+" COINS[-].", " ", " ", " ");
	}

	/// <summary>
	/// Restores the saved look when a category is left. For part categories (5 and below) the
	/// statics are reloaded and the saved part is shown; wheels also reload their colour. For
	/// colour categories 6 and 7, all three colours are reloaded and reapplied.
	/// </summary>
	public void DeselectCat(){
		if(currentCateg<=5){
			SetCurrentParts();
			ChangePartsToDefault();
			if(currentCateg==2){
				currentWheelColor = (int)S.getCarProperty(S.car.wheelColor);
				ChangeWheelColor();
			}
		}

		if(currentCateg>5 && currentCateg<=7){
			currentCarColor = (int)S.getCarProperty(S.car.carColor);
			currentBrakeColor = (int)S.getCarProperty(S.car.brakeColor);
			currentWheelColor = (int)S.getCarProperty(S.car.wheelColor);	
			ChangeColorToDefault();
		}
	}

	public void BuySuccesful(int partBought){
		parts.ShowOwnedIcon(partBought);
	}

	/// <summary>
	/// Sets the static popUpIsOn flag and disables the camera controller, so drags stop turning the
	/// car while the popup is open; HidePopUp reverses both.
	/// </summary>
	public void ShowPopUp (string message, string yesFunction=" ", string noFunction=" ", string yesLabel=" ") {
		GarajCameraMove.popUpIsOn=true;
		cameraAnim.gameObject.GetComponent<GarajCameraMove>().enabled=false;
		popUp.Show(message, yesFunction, noFunction, yesLabel);
	}

	/// <summary>
	/// Does nothing while the interface is faded out by a tap. Example: a price of 1500 with 1200
	/// coins shows the not-enough popup and returns. Otherwise the wording depends on the category
	/// and on how PerformanceBar's static current and potential values compare.
	/// </summary>
	public void ShowBuyDialog (int price, string confirmFunction= "ConfirmBuyPart") {
		if(GarajCameraMove.interfaceHidden)
			return;

		if(price>S.money){
			NotEnoughMoneyPopUp(price);
			return;
		}
		string dialog="ARE YOU SURE YOU WANT TO BUY THIS "+currentCategName+" FOR [ffb400]";
		if(currentCategName=="TIRES" || currentCategName=="WHEELS")
			dialog="ARE YOU SURE YOU WANT TO BUY THESE "+currentCategName+" FOR [ffb400]";
		if(currentCategName=="WEIGHT")
			dialog="ARE YOU SURE YOU WANT LIGHTEN THE CAR FOR [ffb400]";
		dialog+=price+"[-] COINS?";
		// Equal current and potential values mean the purchase changes no stats; a sticker never
		// changes them.
		if(PerformanceBar._currentPerformance==PerformanceBar._potentialPerformance || currentCategName=="STICKERS"){
			dialog+="\nIT WILL NOT INCREASE PERFORMANCE.";
		}
		else if(PerformanceBar._currentPerformance>PerformanceBar._potentialPerformance){
			dialog+="\nIT WILL DECREASE PERFORMANCE.";
		}else{
			dialog+="\nIT WILL INCREASE PERFORMANCE FROM [1df800]"+PerformanceBar._currentPerformance+"[-] TO [ffb400]"+PerformanceBar._potentialPerformance+"[-].";
		}
		ShowPopUp(dialog, confirmFunction, " ", " ");
	}

	/// <summary>
	/// The rewards add fixed amounts of 10000, 2500 and 500 coins; RewardOffer4 only refreshes the
	/// money display.
	/// </summary>
	void RewardOffer1(){
		S.money+=10000;
		buy.UpdateMoneyGUI();
	}

	void RewardOffer2(){
		S.money+=2500;
		buy.UpdateMoneyGUI();
	}

	void RewardOffer3(){
		S.money+=500;
		buy.UpdateMoneyGUI();
	}

	void RewardOffer4(){
		buy.UpdateMoneyGUI();
	}

	/// <summary>
	/// Only the exact ids filter1 to filter3 change a flag, and any other string is ignored; Awake
	/// clears all three flags on each load.
	/// </summary>
	void OfferAvailable(string offerNumber){
		if(offerNumber=="filter1"){
			offer1Available = true;
		}
		else if(offerNumber=="filter2"){
			offer2Available = true;
		}
		else if(offerNumber=="filter3"){
			offer3Available = true;
		}
	}

	/// <summary>
	/// Clears the flag that OfferAvailable sets for the same id.
	/// </summary>
	void OfferUnavailable(string offerNumber){
		if(offerNumber=="filter1"){
			offer1Available = false;
		}
		else if(offerNumber=="filter2"){
			offer2Available = false;
		}
		else if(offerNumber=="filter3"){
			offer3Available = false;
		}
	}

	/// <summary>
	/// Each part entry in the car's property list is a byte array, and its first byte is taken as
	/// the equipped item. Example: a spoiler array starting with 3 sets currentSpoiler to 3.
	/// </summary>
	void SetCurrentParts(){
		ArrayList properties = (ArrayList)S.getCarProperty();
		byte [] current = (byte[])properties[(int)S.car.jante];
		currentWheels = current[0];
		current = (byte[])properties[(int)S.car.vent];
		currentVent = current[0];
		current = (byte[])properties[(int)S.car.spoiler];
		currentSpoiler = current[0];
		current = (byte[])properties[(int)S.car.shark];
		currentShark = current[0];
		current = (byte[])properties[(int)S.car.sticker];
		currentSticker = current[0];
	}

	/// <summary>
	/// Runs behind the black overlay. It reloads the saved parts and colours into the statics
	/// before car.ChangeCar rebuilds the model, recomputes and stores power, resets the bars to 0,
	/// and fades the overlay out.
	/// </summary>
	void ChangeCarObject(){
		// The car shown brings its own parts and colours.
		SetCurrentParts();
		currentCarColor = (int)S.getCarProperty(S.car.carColor);
		currentBrakeColor = (int)S.getCarProperty(S.car.brakeColor);
		currentWheelColor = (int)S.getCarProperty(S.car.wheelColor);
		car.ChangeCar();
		categories.Initialize();
		float powerUpdate = buy.UpdatePower(S.car.carNumber);
		S.setCarProperty(S.car.power, powerUpdate);
		performanceBar.UpdateBars(0f);
		TweenAlpha.Begin(black, 0.7f, 0f);
	}

	/// <summary>
	/// Re-enables the camera controller and redraws the bars from the stored power value.
	/// </summary>
	void HidePopUp(){
		GarajCameraMove.popUpIsOn=false;
		cameraAnim.gameObject.GetComponent<GarajCameraMove>().enabled=true;
		performanceBar.UpdateBars((float)S.getCarProperty(S.car.power));
	}

	/// <summary>
	/// The owned icon appears only when Purchases reports the upgrade as bought.
	/// </summary>
	void ConfirmBuyPoweUp(){
		if(buy.BoughtUpgrade())
			categories.ShowOwnedIcon();
		performanceBar.UpdateBars((float)S.getCarProperty(S.car.power));
	}

	/// <summary>
	/// Buys the previewed item of the current category and marks it owned in the list by its
	/// one-based number; wheels also buy the wheel colour. Power is then recomputed and stored, and
	/// the bars are redrawn from it.
	/// </summary>
	void ConfirmBuyPart(){
		switch(currentCategName){
			case "SHARKWING":
				buy.BuyShark();
				BuySuccesful(currentShark);
				break;
			case "WHEELS":
				buy.BuyWheels();
				buy.BuyWheelColor();
				BuySuccesful(currentWheels);
				break;
			case "VENT":
				buy.BuyVent();
				BuySuccesful(currentVent);
				break;
			case "SPOILER":
				buy.BuySpoiler();
				BuySuccesful(currentSpoiler);
				break;
			case "STICKERS":
				buy.BuyStickers();
				BuySuccesful(currentSticker);
				break;
		}
		float powerUpdate = buy.UpdatePower(S.car.carNumber);
		S.setCarProperty(S.car.power, powerUpdate);
		performanceBar.UpdateBars((float)S.getCarProperty(S.car.power));
	}


	#endregion

	
}
