/*
 * Drives a car by integer RPM over five gears, pushing along its local z axis while steering from
 * sideways velocity. CarInitialize stores the start position and fixes gears at 5, maxRPM at 1000
 * and optRPM at 830. Each CarUpdate call sets acceleration, updates RPM, adds force, sets yaw,
 * scrolls the reflection texture, turns the wheels, and runs Nitro while the button is held. Reset
 * moves back to the start and reruns CarInitialize, leaving RPM, gear and fuel unchanged.
 */
using UnityEngine;

public class CarMin : MonoBehaviour {
	

	
	public Renderer reflectionsBody;
	public Transform body;
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;	
	public GameObject nitroParticle;
	
	public S s;
	

	
	protected float acceleration=0.1f;
	protected float sideForce=-20000f;
	
	protected float nitroFuel=3;
	private float nitroForce=10;
	
	private Vector3 nextPos;
	private Vector3 nextRot;
	private Vector2 nextReflection;
	
	private Vector3 initialPosition;
	
	protected Vector3 bodyRotation;
	
	protected float velocityZ;
	
	protected bool started;
	protected bool accelerate;
	protected int currentGear;
	protected float acc;
	private int gears;
	
	protected int RPM;
	protected int maxRPM;
	protected int optRPM;
	protected bool nitroPressed;
	
	
	public float speed;
	
	private Vector3 rotation;
	
	/// <summary>
	/// Indexed by currentGear, which GearUp caps at gears (5).
	/// </summary>
	private float[] gearMultiplicationFactor={0f,0.03f,0.04f,0.06f,0.07f,0.09f,0.8f,0.8f,0.8f};
	private int[] minAcceleration={8,5,4,3,2,2,2,2,2};
	private int[] maxAcceleration={18,7,6,6,5,5,4,4,4};
	
	
	protected void CarInitialize()
	{
		nextPos = transform.position;
		initialPosition=nextPos;
		nextRot=Vector3.zero;
		nextReflection=Vector2.zero;
		
		bodyRotation=body.localEulerAngles;
		rotation=transform.localEulerAngles;
		
		gears=5;
		maxRPM=1000;
		// 1000 × 0.83 gives 830.
		optRPM=(int)(maxRPM*0.83f);
		
	}
	
	
	
	
	public void GearUp()
	{
		if(started == false)
			return;
		
		if(currentGear == gears)
			return;
		
		currentGear = Mathf.Min(currentGear + 1, gears);
		int previousRPM=RPM;
		// Shifting at 830 leaves RPM at 332; each RPM off 830 takes 0.7 away, and 300 gives -39,
		// clamped to 0.
		RPM = (int)(optRPM*0.4f - Mathf.Abs(RPM - optRPM) * 0.7f);
		RPM = Mathf.Max(RPM, 0);
		
		
		Debug.Log(name+" "+currentGear +" - "+previousRPM+" "+RPM);
		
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
		
		// Truncating acc to int means fractions add nothing; high gears near 830 can gain as
		// little as 4 per call.
		if(accelerate)
			RPM = Mathf.Min(maxRPM, (int)(RPM + acc));
		else
			RPM = Mathf.Max(0, RPM - (int)acc);
		
		
		speed = RPM * gearMultiplicationFactor[currentGear];
		
		if(speed > rigidbody.velocity.x)
		{
			// Force of speed × 1200 along local z, only while world x velocity is below the target
			// speed.
			rigidbody.AddRelativeForce(new Vector3(0,0,speed*1200));
		}
		
		velocityZ=rigidbody.velocity.z;
		
		//*********** Apply rotation
		
		rotation.y=90f - velocityZ;
		// Yaw is 90 minus the z velocity; a z velocity of -4 gives 94.
		transform.localEulerAngles = rotation;
		
		body.localEulerAngles=bodyRotation;
		
		// The reflection offset follows x position at 0.01 per unit.
		nextReflection.x=transform.position.x*0.01f;
		
		
		reflectionsBody.material.SetTextureOffset("_BlendTex",nextReflection);
		
		
		nextRot.x+=speed *64; // viteza rotatiei pe directia de mers
		// Front wheels steer by -3 times the z velocity, while spin accumulates 64 degrees per
		// unit of speed.
		nextRot.y=velocityZ*-3;
		
		nextRot.z=0;
		wheelFR.localEulerAngles = nextRot;
		wheelFL.localEulerAngles = nextRot;
		
		// Rear wheels spin without steering.
		nextRot.y=0;
		
		wheelBL.localEulerAngles = nextRot;
		wheelBR.localEulerAngles = nextRot;
		
		//********** Apply nitro
		if(nitroPressed)
			Nitro();
		
		
	}
	
	
	private void Nitro()
	{
		
		if(started == false)
			return;
		
		// A tank of 3 at 0.01 per call lasts about 300 calls; fuel at 0 still fires once.
		if(nitroFuel < 0)
		{
			nitroParticle.SetActive(false);
			return;    
		}

		nitroParticle.SetActive(true);
		
		nitroFuel -= 0.01f;
		// Nitro adds 10 RPM per call; the next CarUpdate clamps it back to maxRPM while
		// accelerating.
		RPM += (int)nitroForce;
		
	}
	
	private void CalculateAcceleration()
	{
		
		// The float cast keeps the fraction; above 830 it turns negative, lowering acc.
		float cur=(float)RPM/optRPM;
		
		if(cur>1)
			cur=1-cur;
		
		acc=minAcceleration[currentGear]+(maxAcceleration[currentGear]-minAcceleration[currentGear])*cur;
		
	}
	
	/// <summary>
	/// Resets position and the CarInitialize values only.
	/// </summary>
	public void Reset()
	{
		transform.position=initialPosition;
		CarInitialize();
	}
	
	public void Accelerate()
	{
		accelerate = true;
	}
	
	
	public void Decelerate()
	{
		// Releasing the accelerator only counts in gear 0.
		if(currentGear == 0)
			accelerate = false;
		
		
	}
	
	public void NitroPressed()
	{
		
		nitroPressed=true;
	}
	public void NitroUnpressed()
	{
		
		nitroPressed=false;
		nitroParticle.SetActive(false);
	}
}
