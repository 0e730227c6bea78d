using UnityEngine;

public class BotControl : Car {
	
	private float nitroPoint;
	private int[] gearChangeVariation = new int[9];
	
	private Vector2 easyest = new Vector2(30, 40);
	private Vector2 hardest = new Vector2(10, 19);
	
	private float difficulty = 1; //0 is the hardest
	
	void Start () {
		CarInitialize((int)Variables.GetLevelDetails(Variables.level.car));
		// A level power of 10 gives difficulty 0, the hardest, and 0 gives 1.
		difficulty = (10f - (float)Variables.GetLevelDetails(Variables.level.power))/ 10f;
		GenerateVariations();
		// The bot turns on nitro once it has passed this x position, which is between -40 and 0.
		nitroPoint = Random.Range(-40, 0);
	}
	
	public void StartRace(){
		// The bot starts from its own variation under the optimum RPM.
		RPM = optRPM - gearChangeVariation[currentGear];
		nitroIsOn = false;
		StartRaceCar();
		
	}
	
	void FixedUpdate () {
		CarUpdate();
		// A negative variation makes the bot shift before the optimum RPM.
		if(RPM > optRPM + gearChangeVariation[currentGear]){ //if we are above the optimum RPM then change
			BotGearUp();
		}
		
		if(transform.position.x > nitroPoint){	//check if we can use nitro
			NitroOn();
		}
	}
	
	private void BotGearUp(){ //change the gear as in GearUp() function, at a point varied by gearChangeVariation
		if(!started){return;}
		
		if(currentGear == gears){
			return;
		}
		
		GearUp();
	}
	
	private void GenerateVariations(){
		//get the variation value
		float low = hardest.x + (easyest.x - hardest.x) * difficulty; 
		float high = hardest.y + (easyest.y - hardest.y) * difficulty; 
		for(int i = 0; i < 9; i ++){
			gearChangeVariation[i] = (int)Random.Range(low, high);
			
			if(Random.value > 0.75f){ //every 4th chance we will get a negative value
				gearChangeVariation[i] = -gearChangeVariation[i];
			}
			
			if( i > 3){ //the last 5 gears will have a lower and lower variation until it will equal 0 at the last gear
				// For i = 5 the factor is 0.4, and for i = 8 it is 0.1.
				float percent = (9 - i) * 0.1f;
				gearChangeVariation[i] =(int)( gearChangeVariation[i] * percent );
			}
		}
	}
	
}
