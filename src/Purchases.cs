using UnityEngine;
using System.Collections;

public class Purchases : MonoBehaviour {
	
	private const float percentIncreasingMoney = 0.13f; //how much does the price of the parts increase after each car bought
	
	public UILabel cashLabel;
	
	
	private Garage garage;
	
	private int carColorPrice;
	private int wheelColorPrice;
	private int brakeColorPrice;
	
	/// <summary>
	/// Unlike the other part tables there is no leading 0 entry, which is why wheel prices are
	/// looked up with currentWheels-1.
	/// </summary>
	private static int[] wheelPrices = new int[]{700,750,780,720,760,820,750,700,700};//new wheel;
	private static int[] spoilerPrices = {0,500,650,550,400,480,500,450,600,650,550};//new spoiler
	private static int[] sharkPrices = {0,200,250};//new shark
	private static int[] ventPrices = {0,300,250,300,320};//new vent
	private static int[] stickerPrices = {0,50,50,50,50,50,50,//new stickers
											60,60,60,60,60,60,60,60,60,60,60,60,
											70,70,70,70,70,70,70,70,70,
											80,80,80,80,80,80,80,80,80,80,80,80,
											90,90,90,90,90,90,
											100,100,100,100,100,100};
	/// <summary>
	/// Index 0 is unused so that the PowerUps enum values can index this table directly.
	/// </summary>
	private static int[] powerUpsPrices = {0,1610,1290,1210,1130,990,900};//new power up
	
	/// <summary>
	/// Indexed by Garage.currentCateg, so slot 0 is an empty placeholder and the order shark,
	/// wheels, vent, spoiler, stickers must match the garage categories.
	/// </summary>
	private static int[][] catPrices = new int[][]{new int[0],sharkPrices,wheelPrices,ventPrices,spoilerPrices,stickerPrices};//new category
	
	static float percerntToReimburse = 1f;
	
	
	static float powerToPriceRatio = 0.00005f;
	
	
	void Start () {
		UpdateMoneyGUI();
		garage = GetComponent<Garage>();
	}
	
	public void	BuyPart(){
	
		
		if(GarajCameraMove.interfaceHidden){ //if the menu interface is not visible
			return;
		}
		
		// Stickers give no performance, so the bar is only recalculated for other categories.
		if(Garage.currentCategName != "STICKERS"){
			S.car currentCat = GetCurrentCarPart();
			CalculatePotential(currentCat); //calculate how the potential of the car is changing
		}
		
		switch(Garage.currentCategName){
			case "SHARKWING": //if is the shark wing we are changing
				if(CheckIfAlreadyOwned(S.car.shark, Garage.currentShark)){ //if we are trying to buy something we already own
					garage.ShowPopUp("owned");
					return;
				}
				
				garage.ShowBuyDialog(GetPrice(Garage.currentShark), "ConfirmBuyPart"); //show the price
				break;
			case "WHEELS":
				if(CheckIfAlreadyOwned(S.car.jante, Garage.currentWheels)){
					garage.ShowPopUp("owned");
					return;
				}
				
				// Wheel indices start at 1 while wheelPrices starts at 0, hence the shift by one.
				garage.ShowBuyDialog(GetPrice(Garage.currentWheels-1), "ConfirmBuyPart");
				break;
			case "VENT":
				if(CheckIfAlreadyOwned(S.car.vent, Garage.currentVent)){
					garage.ShowPopUp("owned");
					return;
				}
				
				garage.ShowBuyDialog(GetPrice(Garage.currentVent), "ConfirmBuyPart");
				break;
			case "SPOILER":
				if(CheckIfAlreadyOwned(S.car.spoiler, Garage.currentSpoiler)){
					garage.ShowPopUp("owned");
					return;
				}
				
				garage.ShowBuyDialog(GetPrice(Garage.currentSpoiler), "ConfirmBuyPart");
				break;
			case "STICKERS":
				if(CheckIfAlreadyOwned(S.car.sticker, Garage.currentSticker)){
					garage.ShowPopUp("owned");
					return;
				}
				
				garage.ShowBuyDialog(GetPrice(Variables.currentSticker()+Garage.currentSticker), "ConfirmBuyPart");
				break;
			
			
			case "BODY COLOR"://if is a color then we show the little buy dialogue
					BuyCarColor();
				break;
			case "BRAKE PADS":
					BuyBrakeColor();
				break;
			
			
			case "SUSPENSION": //if it's a power up then we show the big one
					BuyUpgrade(S.car.suspension, (int)Purchases.PowerUps.suspension);
				break;
			case "WEIGHT": //if it's a power up then we show the big one
				BuyUpgrade(S.car.weight, (int)Purchases.PowerUps.weight);
				break;
			case "TURBO": //if it's a power up then we show the big one
				BuyUpgrade(S.car.turbo, (int)Purchases.PowerUps.turbo);
				break;
			case "NITRO": //if it's a power up then we show the big one
				BuyUpgrade(S.car.nitro, (int)Purchases.PowerUps.nitro);
				break;
			case "ENGINE": //if it's a power up then we show the big one
				BuyUpgrade(S.car.engine, (int)Purchases.PowerUps.engine);
				break;
			case "TIRES": //if it's a power up then we show the big one
				BuyUpgrade(S.car.tires, (int)Purchases.PowerUps.tires);
				break;
			default:
				Debug.Log("something else: "+Garage.currentCategName);
				break;
			
		}
	}
	
	
	public void CalculatePotential(S.car curPart){ //calculate precent increase after buying a part
		float power = UpdatePower(curPart);
		
		garage.performanceBar.UpdateBars(power);
	}

	
	public void BuyWheels(){
		if(BuySomething(GetPrice(Garage.currentWheels-1))){
			SetPartArray(S.car.jante, Garage.currentWheels);
		}
	}
	
	
	private void BuyCarColor(){
		if(BuySomething(carColorPrice)){
			S.setCarProperty(S.car.carColor, Garage.currentCarColor);
		}
	}
	
	public void BuyWheelColor(){
		if(BuySomething(wheelColorPrice)){
			S.setCarProperty(S.car.wheelColor, Garage.currentWheelColor);
		}
	}
	
	public void BuyBrakeColor(){
		if(BuySomething(brakeColorPrice)){
			S.setCarProperty(S.car.brakeColor, Garage.currentBrakeColor);
		}
	}
	
	public void BuySpoiler(){
		if(BuySomething(GetPrice(Garage.currentSpoiler))){
			SetPartArray(S.car.spoiler, Garage.currentSpoiler);
		}
	}
	
	public void BuyVent(){
		if(BuySomething(GetPrice(Garage.currentVent))){
			SetPartArray(S.car.vent, Garage.currentVent);
		}
	}
	
	public void BuyShark(){
		if(BuySomething(GetPrice(Garage.currentShark))){
			SetPartArray(S.car.shark, Garage.currentShark);
		}
	}
	
	public void BuyStickers(){
		if(BuySomething(GetPrice(Variables.currentSticker()+Garage.currentSticker))){
			SetPartArray(S.car.sticker, Garage.currentSticker);
		}
	}
	
	
	
	
	/// <summary>
	/// Upgrades are stored as a 0/1 flag per car, and 1 means it is already owned, so no dialog is
	/// shown.
	/// </summary>
	private void BuyUpgrade(S.car currentCateg, int item){ //if the item is already bought then jump this step
		if((int)S.getCarProperty(currentCateg) == 1){
			return;
		}
		
		garage.ShowBuyDialog(GetPrice(powerUpsPrices, item), "ConfirmBuyPoweUp");
	}
	
	
	public bool BoughtUpgrade(){
		
		// If the category name matches no upgrade, item stays -1 and the price lookup will index
		// out of range.
		int item = -1;
		S.car currentCateg = S.car.brakeColor;
		switch(Garage.currentCategName){
			case "SUSPENSION":
				item = (int)Purchases.PowerUps.suspension;
				currentCateg = S.car.suspension;
				break;
			case "WEIGHT":
				item = (int)Purchases.PowerUps.weight;
				currentCateg = S.car.weight;
				break;
			case "TURBO":
				item = (int)Purchases.PowerUps.turbo;
				currentCateg = S.car.turbo;
				break;
			case "NITRO":
				item = (int)Purchases.PowerUps.nitro;
				currentCateg = S.car.nitro;
				break;
			case "ENGINE":
				item = (int)Purchases.PowerUps.engine;
				currentCateg = S.car.engine;
				break;
			case "TIRES":
				item = (int)Purchases.PowerUps.tires;
				currentCateg = S.car.tires;
				break;
		}
		
		bool bought = BuySomething(GetPrice(powerUpsPrices,item));
		 //depending on the item to be bought from the prices array we take out the price
		if(bought){ //if we managed to buy it 
			S.setCarProperty(currentCateg, 1); //then we set the car property to true
		}
		// Power is recomputed and stored whether or not the purchase succeeded.
		float power = UpdatePower(S.car.carNumber);
		S.setCarProperty(S.car.power, power);
		return bought;
	}
	
	
	public int GetPrice(int[] priceArray, int item){ //gets the price
		int price = 0;
		// The price grows 13% per selected car index: a 500 part costs 500 at index 0 and
		// (int)(500 * 1.26) = 630 at index 2.
		price = (int)(priceArray[item] * ((float)S.selectedCar * percentIncreasingMoney + 1));	//calculate the increase
		return price;
	}
	/// <summary>
	/// Categories 0 to 5 read from catPrices, and anything higher falls back to the upgrade prices.
	/// </summary>
	public static int GetPrice(int item){ //gets the price (has an overload because is a static function and can't be used inside the script)
		Debug.Log(item);
		
		
		int[] priceArray;
		if(Garage.currentCateg <= 5){
			priceArray = catPrices[Garage.currentCateg];
		}else{
			priceArray = powerUpsPrices;
		}
		
		Debug.Log(item);
		
		int price = 0;
		price = (int)(priceArray[item] * ((float)S.selectedCar * percentIncreasingMoney + 1));	
		return price;
	}
	
	public int GetPowerUpPrice(int index){ //gets the powerups prices (i didn't find another way)
		int price = 0;
		price = (int)(powerUpsPrices[index] * ((float)S.selectedCar * percentIncreasingMoney + 1));
		return price;
	}
	
	
	//calculate bonus power
	private float CalculatePower(int item){ //for items from power ups array (last index and the first two are ommited)
		// The index is shifted by two, so the S.car value of an upgrade must stay exactly two
		// above its slot in powerUpsPrices.
		return (powerUpsPrices[item-2] * powerToPriceRatio ); //get the power upgrade based on ratio
	}
	
	private float CalculatePower(S.car currentCat){ //bonus power for categories other than power ups
		float power = 0f;
		if(currentCat == S.car.vent){
			power = ventPrices[Garage.currentVent] * powerToPriceRatio;
		}else if(currentCat == S.car.spoiler){
			power = spoilerPrices[Garage.currentSpoiler] * powerToPriceRatio;
		}else if(currentCat == S.car.jante){
			power = wheelPrices[Garage.currentWheels-1] * powerToPriceRatio;
		}else if(currentCat == S.car.shark){
			power = sharkPrices[Garage.currentShark] * powerToPriceRatio;
		}else{
			// Only correct while the upgrade members of S.car keep the same order as
			// powerUpsPrices.
			power = CalculatePower((int)currentCat); //sk field ordered same way (need to pay attention)
		}
		return power;
	}
	
	
	
	/// <summary>
	/// Money is only taken when it covers the full price; the price is also added to slot 2 of the
	/// owned car, which SellCar later pays back.
	/// </summary>
	private bool BuySomething(int price){ //if no parameters for this, then is for current item
		bool bought = false;
		if(price <= S.money){
			S.money -= price;
			// Slot 2 of the owned car entry adds up what has been spent on this car.
			S.ownedCars[S.currentOwnedCar][2] = (int)S.ownedCars[S.currentOwnedCar][2] + price;
			bought = true;
		}else{
			garage.NotEnoughMoneyPopUp(price);
		}
		
		UpdateMoneyGUI();
		
		
		return bought; //returns true or false if bought
	}
	
	public static void SellCar(){
		float price = (int)S.getCarProperty(S.car.price);
		// With percerntToReimburse at 1 the whole stored car price is refunded.
		S.money += (int)(price * percerntToReimburse);
		
		// The index is removed without being changed, so currentOwnedCar may now point at another
		// car or past the end of the list.
		S.ownedCars.RemoveAt(S.currentOwnedCar);
	}
	
	
	//finnaly update the GUI
	public void UpdateMoneyGUI(){
		cashLabel.text = S.money.ToString("###,###,##0");
	}
	
	/// <summary>
	/// The new part goes in front; slot 0 is read elsewhere as the part currently fitted.
	/// </summary>
	private void SetPartArray(S.car currentCat, int currentItem){
		
		byte[] oldArray = (byte[])S.getCarProperty(currentCat); //get the array for current part
		byte[] newPartsArray = new byte[oldArray.Length+1]; //make a new array that will contain 1 more item
		
		for(int i =0; i < newPartsArray.Length; i++){ //populate the new array
			if(i == 0){ //put first the new part
				newPartsArray[0] = (byte)currentItem;
			}else{ //then the index befor because we put first one item
				newPartsArray[i] = oldArray[i-1];
			}
		}
		
		S.setCarProperty(currentCat, newPartsArray);
	}
	
	public bool CheckIfAlreadyOwned(S.car currentCat, int currentItem){
		byte[] arrayOfParts = (byte[])S.getCarProperty(currentCat);
		for(int i = 0; i < arrayOfParts.Length; i++){	//check if we already have this item
				if(arrayOfParts[i] == currentItem){
				
				// Moving the match to slot 0 makes an owned part the fitted one just by checking
				// it. This changes the stored array in place.
				byte aux = arrayOfParts[0];
				arrayOfParts[0] = arrayOfParts[i];
				arrayOfParts[i] = aux;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// With wantingToBuy set, the part shown counts as owned, so the bar can preview the power after
	/// buying; every other part counts as fitted.
	/// </summary>
	public float UpdatePower(S.car wantingToBuy = S.car.carNumber){
		ArrayList arrayOfCarProperties = (ArrayList)S.getCarProperty();
		
		float power = float.Parse(Variables.getDefaultProperty(S.car.power).ToString());
	
		
		
		if((int)arrayOfCarProperties[(int)S.car.engine] == 1 || wantingToBuy == S.car.engine){
			power += CalculatePower(S.car.engine);
		}
		if((int)arrayOfCarProperties[(int)S.car.nitro] == 1 || wantingToBuy == S.car.nitro){
			power += CalculatePower(S.car.nitro);
		}
		if((int)arrayOfCarProperties[(int)S.car.suspension] == 1 || wantingToBuy == S.car.suspension){
			power += CalculatePower(S.car.suspension);
		}
		if((int)arrayOfCarProperties[(int)S.car.tires] == 1 || wantingToBuy == S.car.tires){
			power += CalculatePower(S.car.tires);
		}
		if((int)arrayOfCarProperties[(int)S.car.turbo] == 1 || wantingToBuy == S.car.turbo){
			power += CalculatePower(S.car.turbo);
		}
		if((int)arrayOfCarProperties[(int)S.car.weight] == 1 || wantingToBuy == S.car.weight){
			power += CalculatePower(S.car.weight);
		}
		
		
		byte[] part = (byte[])arrayOfCarProperties[(int)S.car.shark];
		if( part[0] > 0 || wantingToBuy == S.car.shark){
			power += wantingToBuy == S.car.shark ? CalculatePower(S.car.shark) : sharkPrices[part[0]] * powerToPriceRatio;
		}
		
		part = (byte[])arrayOfCarProperties[(int)S.car.vent];
		if(part[0] > 0 || wantingToBuy == S.car.vent){
			power += wantingToBuy == S.car.vent ? CalculatePower(S.car.vent) : ventPrices[part[0]] * powerToPriceRatio;
		}
		
		part = (byte[])arrayOfCarProperties[(int)S.car.spoiler];
		if(part[0] > 0 || wantingToBuy == S.car.spoiler){
			power += wantingToBuy == S.car.spoiler ? CalculatePower(S.car.spoiler) : spoilerPrices[part[0]] * powerToPriceRatio;
		}
		
		part = (byte[])arrayOfCarProperties[(int)S.car.jante];
		
		// Wheels always add power: the wheel shown when it is the one to buy, else the fitted one.
		power += wantingToBuy == S.car.jante ? CalculatePower(S.car.jante) : wheelPrices[part[0]-1] * powerToPriceRatio;
		
		return power;
	}
	
	
	/// <summary>
	/// The order must match powerUpsPrices, and zero fills the unused slot 0.
	/// </summary>
	public enum PowerUps{
		zero,
		engine,
		nitro,
		turbo,
		suspension,
		tires,
		weight
	}
	
	static S.car GetCurrentCarPart(){
		S.car currentCat = S.car.carNumber; //something to use
		switch(Garage.currentCategName){
			case "SHARKWING": //if is the shark wing we are changing
					currentCat = S.car.shark;
				
				break;
			case "WHEELS":
					currentCat = S.car.jante;
				break;
			case "VENT":
					currentCat = S.car.vent;
				break;
			case "SPOILER":
					currentCat = S.car.spoiler;
				break;
			case "STICKERS":
					currentCat = S.car.sticker;
				break;
			
			
			case "BODY COLOR"://if is a color then we show the little buy dialogue
				currentCat = S.car.carColor;
				break;
			case "BRAKE PADS":
				currentCat = S.car.brakeColor;
				break;
			
			
			case "SUSPENSION": //if it's a power up then we show the big one
					currentCat = S.car.suspension;
				break;
			case "WEIGHT": //if it's a power up then we show the big one
					currentCat = S.car.weight;
				break;
			case "TURBO": //if it's a power up then we show the big one
					currentCat = S.car.turbo;
				break;
			case "NITRO": //if it's a power up then we show the big one
					currentCat = S.car.nitro;
				break;
			case "ENGINE": //if it's a power up then we show the big one
					currentCat = S.car.engine;
				break;
			case "TIRES": //if it's a power up then we show the big one
					currentCat = S.car.tires;
				break;
			default:
				Debug.Log("something else: "+Garage.currentCategName);
				break;
			
		}
		
		return currentCat;
	}
}
