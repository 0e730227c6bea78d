using UnityEngine;
using System.Collections;

public class CameraFollowSharp : MonoBehaviour {
	
	public GameObject hud;
	public GameObject black;
	public Transform target; 							//my car transform
	public bool skipAnimation;							//if we are to skip it
	[HideInInspector]public float Xdistance;								//the distance on the x axis
	[HideInInspector]public Vector3 endPos = new Vector3(S.finishLine+5, 1.296483f, -5.449574f);	//the target position for the camera when we end the race
	[HideInInspector]
	public float ZOffset;								//z offset (basically the height, but relative to the car position)
	[HideInInspector]public float XOffset;
	
	
	[HideInInspector]public bool finished;				//we won or lost
	
	private PlayerControl playerCar;					//used to know if the player is using nitro
	
	private Vector3 distancePos; 						//distance between the initial and final pozition of the camera
	
	private Vector3 endRot = new Vector3(5.273575f, 318.6188f, -0.7684937f);//Z = 0
	private Vector3 distanceRot; 						//distance between the initial and final rotation of the camera
	
	private Vector3 initialPos;							//basically the initial position and rotation (in function set pos/rot target this will be updated)
	private Vector3 initialRot;

	private Vector3 nextPos;							//the next position
	
	
	private float nosOffset;							//how much to move the camera if we use nitro
	
	private float totalDistance;						//distance between the initial position and end position (height)
	
	
	private Vector3 initialDestination; 				//the initial end position (not modified after)
	
	
	private float ratio; 								//cached (so we don't calculate multiple times) variable that represents
														//the percentage of the race made in order to know at when we are
														//and move the camera accordingly
	
	
	private float shakiness; 							//how much to shake it around
	
	void Start () {
		
		
		playerCar = target.GetComponent<PlayerControl>();
		
		
		nextPos = 	transform.position;					//initial values example
		Xdistance = 	nextPos.x - target.position.x;	//10.45484 - 0.4668434 = 9.987997

		endPos.x = S.finishLine + 5;
		
		initialDestination = endPos;
		
		totalDistance = endPos.x - transform.position.x;
		
		initialPos = 	transform.position;					//this will change 	X -> (threshold)X?, Y -> 1.296483, Z -> -5.449574
		
		distanceRot =	endRot - transform.eulerAngles;		//-4.4,11.33, 0.0]
		
		initialRot = 	transform.eulerAngles;				//276.5, 72.261, 0				//this will change	X -> 0.7299515, Y -> 83.59484, Z -> 0
		
		distancePos = 	endPos - transform.position; 		//-308.3057, -0.1248561, 8.98329
		
		hud.SetActive(false);
		black.SetActive(true);

		//first target of the camera is a bit ahead of its start
		Vector3 newPos = transform.position;
		// The intro moves the camera to a point 80 units ahead before the race.
		newPos.x += 80;
		SetPositionTarget(newPos);
		distanceRot.y += 5;
	}
	
	public void StartCountDown(){ //when the camera reaches start we move back to player
		_Game.gamePhase = 1;
	
		black.GetComponent<Animation>().enabled = false;
		black.SetActive(false);
		GetComponent<Animation>().Play("Dinamica Camera Cronometru");
		hud.SetActive(true);
	}
	
	public void ActuallyStartCountdown(){ //when countdown ends
		
		_Game.gamePhase = 2;
		transform.GetChild(0).gameObject.SetActive(true);
	}
	
	public void SetPositionTarget( Vector3 theTarget ) //pun noua pozitie
	{
		initialPos = transform.position;
		endPos = theTarget;
		totalDistance = endPos.x - transform.position.x; //calculam noua distanta
		distancePos = endPos - transform.position;
	}
	
	public void SetRotationTarget( Vector3 theTarget ) //pun noua rotatie
	{
		initialRot = transform.eulerAngles;
		distanceRot = theTarget - initialRot;
		
		// Swings over 50 degrees come from euler angles wrapping around at 360, so that axis is
		// not rotated.
		if(distanceRot.x > 50 || distanceRot.x < -50 ){ //un hack
			distanceRot.x = 0;
		}
		if(distanceRot.y > 50 || distanceRot.y < -50 ){ //un hack
			distanceRot.y = 0;
		}
		if(distanceRot.z > 50 || distanceRot.z < -50 ){ //un hack
			distanceRot.z = 0;
		}
		
	}
	
	void Update(){
		if(Time.timeScale < 0.001f){	//if the game is paused dont update
			return;
		}
		
		// This is the share of the current move that is done: 0 at initialPos and 1 at endPos.
		ratio = (transform.position.x - initialPos.x)/totalDistance; //very useful variable (we know the percentage of the course)
		
		if(transform.position.x < -60){//a function that decides how shaky to be
			// Before x = -60 this is negative and grows in size; after it, the factor is smaller.
			shakiness = (transform.position.x + 60) * Random.value * 0.0005f;
		}else{
			shakiness = (transform.position.x + 60) * Random.value * 0.00006f;
		}
		
		
#region intro animation call
		if(GetComponent<Animation>().isPlaying){//playing intro animation
			if(_Game.gamePhase == 0){ //if the countdown hasn't started increment
				
				
				if(Input.GetMouseButtonUp(0)){ 		//if player has touched the screen, then skip to the end
					StartCountDown();
				}
				
			}else if(_Game.gamePhase == 1){ //if countdown has started, skip it and start the game
				
				
				if(Input.GetMouseButtonUp(0)){ 		//touch to start game

					ActuallyStartCountdown();
				}
			}
		}
#endregion

		// Past the target, the camera turns toward its end rotation and heads for the finish again from where it stands now.
		if(ratio > 1){
			ratio = 0;
			SetRotationTarget(endRot);
			SetPositionTarget(initialDestination);
			if(totalDistance <= 0){ //avoid dividing by 0 or a negative distance
				totalDistance = 10f;
			}
		}
		
		
		nextPos.x = target.position.x + Xdistance + XOffset + nosOffset;
		nextPos.y = initialPos.y + ((distancePos.y) * ratio) + shakiness;
		nextPos.z = initialPos.z + (distancePos.z * ratio) + ZOffset;
		transform.position = nextPos;
		

#region shakiness management
		if(playerCar.nitroIsOn){ //if we are using nitro then we shake the camera more
			// This changes the shake after the position is set, so it only shows in the rotation
			// below.
			shakiness *= 20;
			if(Random.value > 0.5f){
				shakiness = -shakiness;
			}
		} else {
			// Returns nosOffset to 0 by 0.004 each frame.
			nosOffset = Mathf.Min(0, nosOffset + 0.004f);
		}
		
#endregion
		
		if(finished){ //this is for the race
			return;
		}

		transform.eulerAngles = initialRot + distanceRot * ratio + (shakiness * Vector3.one); //moves the camera view
	}
	

	
	public void ChangeGear(){ //make the camera shake a little
		
		Hashtable infos = new Hashtable();
		infos.Add("time", 0.4f);
		infos.Add("onUpdate", "UpdateOffset");
		infos.Add("from", XOffset);
		infos.Add("easetype", iTween.EaseType.easeOutSine);
		// The field of view first narrows by an amount that grows with speed, then widens back
		// over 1.7 seconds.
		infos.Add("to", XOffset + target.GetComponent<Car>().speed * 0.08f);
		iTween.ValueTo(gameObject, infos);
		
		infos = new Hashtable();
		infos.Add("time", 1.7f);
		infos.Add("delay", 0.4f);
		infos.Add("onUpdate", "UpdateOffset");
		infos.Add("easetype", iTween.EaseType.linear);
		infos.Add("from", XOffset + target.GetComponent<Car>().speed * 0.08f);
		infos.Add("to", 0f);
		iTween.ValueTo(gameObject, infos);
	}
	
	private void UpdateOffset(float fovOffset){
		camera.fieldOfView = 45.8f - fovOffset;
	}
}
