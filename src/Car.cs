/*
 * Moves a car along world x from a gear and RPM model. CarInitialize reads gear count, nitro fuel
 * and power: from the player's saved car when the object is named "__Car_Player", otherwise from
 * level data. StartRaceCar marks the race as started and shifts into first gear. Each CarUpdate
 * call turns RPM and gear into a target speed and pushes the rigidbody toward it. Update only
 * spins wheels and tilts the body. Accelerate, Decelerate, GearUp and the nitro methods are the
 * controls, with Nitro running inside CarUpdate while nitroIsOn is set.
 */
using UnityEngine;

public class Car : MonoBehaviour {
	
	protected const float maxRPM = 600f;
	public const float optRPM = 500f;
	public Transform bodyIn;
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;	
	public GameObject nitroParticle;
	public GameObject nitroSymbol;
	public _Game scripts;

	[HideInInspector]public  float speed;
	[HideInInspector] public bool nitroIsOn;
	[HideInInspector] public bool started;
	[HideInInspector]public float RPM;

	protected Vector3 bodyRotation;
	[HideInInspector]public bool accelerate;
	[HideInInspector] public float nitroFuel=1;
	protected float acceleration=0.1f;
	protected float sideForce=-20000f;
	protected int currentGear;
	protected float acc;
	protected int gears;
	private float nitroForce=5000;
	private float power=1;
	private Vector3 nextRot;
	private int finnishCrossingPoint;
	/// <summary>
	/// Indexed by currentGear; gear 0 gives speed 0, so the car only drives after GearUp, and the
	/// eight entries allow gears up to 7.
	/// </summary>
	private float []gearMultiplicationFactor={0f,0.03f,0.04f,0.06f,0.09f,0.1f,0.13f,0.16f};
	private int[] minAcceleration;
	private  int[] maxAcceleration;
	
	protected void CarInitialize(int currentCar)
	{
		nextRot=Vector3.zero;
		
		bodyRotation=bodyIn.localEulerAngles;
		gears=(int)Variables.getDefaultProperty(S.car.gears,currentCar-1);
		
		float cPower;
		
		if(name=="__Car_Player")
		{
			nitroFuel=(int)S.getCarProperty(S.car.nitro);
			
			cPower=(float)S.getCarProperty(S.car.power);
		}else
		{
			
			// Bots carry nitro only above level 5, or in any world after the first.
			nitroFuel=S.currentLevel>5?1:0;
			
			if(S.worldNumber>1)
				nitroFuel=1;
			
			cPower=(float)Variables.GetLevelDetails(Variables.level.power);
		}
		
		power=Variables.power(cPower);
		
		minAcceleration=Variables.minAccelerations(cPower);	
		maxAcceleration=Variables.maxAccelerations(cPower);
		
	}

	protected void StartRaceCar()
	{
		started=true;
		accelerate=true;
		// CarUpdate stops and disables the car once its x passes this point, 20 units beyond the
		// finish line.
		finnishCrossingPoint=S.finishLine+20;
		GearUp();
	}

	public void GearUp()
	{
		if(name == "__Car_Player"){
			// Reports the signed, truncated distance of RPM from optRPM and the gear being left,
			// before currentGear changes.
			S.SetGearsChanged(((int)(RPM - optRPM)),currentGear);
		}

		transform.GetChild(0).GetComponent<CarBuildInGame>().BalanceOnStart();
		currentGear = Mathf.Min(currentGear + 1, gears);
		// The new RPM drops from 200 by 0.7 per RPM away from optRPM: shifting at 500 gives 200,
		// at 400 or 600 gives 130, and at 0 gives -150, which the next line clamps to 0.
		RPM = 200 - Mathf.Abs(RPM - optRPM) * 0.7f;
		RPM = Mathf.Max(RPM, 0);
	}


	
	public void GearDown()
	{
		if(currentGear == 0)
			return;
		currentGear = Mathf.Max(currentGear - 1, 0);
	}

	protected void CarUpdate()
	{
		CalculateAcceleration();
		
		if(nitroIsOn)
			Nitro();
		
		// RPM stays within 0 to maxRPM; acc can be negative above optRPM, so accelerating there
		// lowers RPM.
		if(accelerate)
			RPM = Mathf.Min(maxRPM, RPM + acc);
		else
			RPM = Mathf.Max(0, RPM - acc);
		
		
		speed = RPM * gearMultiplicationFactor[currentGear];
		
		// Force is added only while x velocity is below the target; for example, gear 3 at RPM 500
		// targets 30 and pushes with 30 times power.
		if(speed > rigidbody.velocity.x)
		{
			rigidbody.AddForce(speed * power, 0, 0);
		}
	    

		if(transform.position.x > finnishCrossingPoint)
		{
			// Disabling this component stops its Update calls, so the wheels stop spinning too.
			rigidbody.velocity=Vector3.zero;
			enabled=false;						
		}
		
	}
	private void Update(){
		
		if(Time.timeScale<0.001f)
			return;
		
		// Wheel spin per frame is -10 minus 0.06 per unit of x velocity, times timeScale; before
		// the start nextRot stays zero.
		if(started)
			nextRot.z=-10-rigidbody.velocity.x*0.06f *Time.timeScale;	
		
		wheelBL.Rotate(nextRot);
		wheelBR.Rotate(nextRot);
		
		// Tilt follows RPM only below 100, reaching at most about 0.83 degrees; above that the
		// last tilt is kept.
		if(RPM<100)
			bodyRotation.z=RPM/maxRPM*5;
		
		bodyIn.localEulerAngles=bodyRotation;
		
		if(!started)
			return;

		wheelFR.Rotate(nextRot);
		wheelFL.Rotate(nextRot);


	}
	private void Nitro()
	{
		if(!started)
			return;
		
		if(nitroFuel <= 0)
		{
			nitroFuel=0;
			NitroOff();
			return;    
		}

		nitroParticle.SetActive(true);
		nitroSymbol.SetActive(true);
		
		// A full tank of 1 lasts about 100 calls, each adding a fixed forward force on top of the
		// gear force.
		nitroFuel -= 0.01f;
		rigidbody.AddForce(nitroForce,0,0);
		
	}
	
	private void CalculateAcceleration()
	{			
		// Below optRPM, acc rises linearly from the gear's minimum at RPM 0 to its maximum at 500.
		// Above optRPM, perc turns negative: RPM 600 gives -0.2, so acc = min - 0.2 × (max - min).
		float perc=RPM/optRPM;
		
		if(perc>1)
			perc=1 - perc;
		
		acc = minAcceleration[currentGear] + (maxAcceleration[currentGear]-minAcceleration[currentGear])*perc;
	}
	
	public void Accelerate()
	{
		accelerate = true;
	}

	
	public void Decelerate()
	{
		// Releasing the accelerator only counts in gear 0; in any other gear the car keeps
		// accelerating.
		if(currentGear == 0)
			accelerate = false;
	}
	
	public bool NitroOn()
	{
		if(!started)
			return false;
		
		// Before the start, or with no fuel, nitro stays off and the caller gets false.
		if(nitroFuel <= 0)
		{
			nitroFuel=0;
			NitroOff();
			return false;    
		}
		
		nitroIsOn=true;
		
		return true;
	}
	public void NitroOff()
	{  
		nitroIsOn=false;
		nitroParticle.SetActive(false);
		nitroSymbol.SetActive(false);
	}

}
