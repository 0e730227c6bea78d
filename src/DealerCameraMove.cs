/*
 * Lets the player orbit the dealer camera by dragging, with momentum after release. Pitch is held
 * between 0 and 10 degrees, and the camera dollies as pitch changes. Input is ignored while the
 * animation plays, while a popup is shown, and for drags begun outside pannableRectangle unless
 * the interface is hidden. A quick tap toggles the interfata fade.
 */
using UnityEngine;

public class DealerCameraMove : MonoBehaviour {
	[HideInInspector]
	public Rect pannableRectangle;
	
	Vector3 newRot = Vector3.zero, limitRotation;

	public GameObject interfata;

	public static bool popUpIsOn;

	Transform theCamera;
	float initialCameraZ;
	Vector3 cameraZ;
	float initialCameraX;

	bool wasPlaying;

	bool clickedIn;

	public static bool interfaceHidden;

	float timeClicked;
	Vector3 posClicked;

	void Awake () {
		// Statics survive scene loads, so they are reset here.
		popUpIsOn = interfaceHidden = false;
	}

	// Use this for initialization
	void Start () {
		theCamera = transform.GetChild(0);
		initialCameraZ = theCamera.localPosition.z;
	}
	
	// Update is called once per frame
	void Update () {

		if(animation.isPlaying){
			wasPlaying = animation.isPlaying;
			return;
		}else{
			// On the first frame after the animation ends, momentum is cleared and the current
			// pose becomes the baseline.
			if(wasPlaying){
				wasPlaying = animation.isPlaying;
				
				newRot = Vector3.zero;
				
				initialCameraZ = theCamera.localPosition.z;
				initialCameraX = transform.eulerAngles.x;
			}
		}

		
		if(popUpIsOn) return;
		
		if(Input.GetMouseButtonDown(0)){
			timeClicked = Time.time;
			posClicked = Input.mousePosition;
			clickedIn = (pannableRectangle.Contains(posClicked)) || interfaceHidden;
		}

		if(Input.GetMouseButtonUp(0)){
			// A tap is a release within 0.2 seconds that lies less than 10 pixels away on each
			// axis.
			if(Time.time - timeClicked < 0.2f){
				float difX = posClicked.x - Input.mousePosition.x;
				float difY = posClicked.y - Input.mousePosition.y;

				difX = Mathf.Abs(difX);
				difY = Mathf.Abs(difY);
				if(difX < 10 && difY < 10){
					ClickedWithin();
				}
			}
		}

		if(!clickedIn) return;

		if(Input.GetMouseButton(0)){
			newRot = new Vector3(-Input.GetAxis("Mouse Y"), Input.GetAxis("Mouse X"));
		}else{
			// Momentum decays by 0.93 per frame. Outside pitch 5..6 the x part decays twice, to
			// about 0.865.
			newRot *= 0.93f;

			if(transform.eulerAngles.x < 5 || transform.eulerAngles.x > 6)
				newRot.x *= 0.93f;
		}

		transform.Rotate(newRot);
		
		limitRotation = transform.eulerAngles;
		limitRotation.z = 0;
		// eulerAngles.x wraps near 360 below zero, so values above 150 clamp to 0 and values from
		// 10 to 150 clamp to 10.
		if(transform.eulerAngles.x  < 0 || transform.eulerAngles.x > 150)
			limitRotation.x = 0;

		if(transform.eulerAngles.x  >  10)
			if(transform.eulerAngles.x < 150)
				limitRotation.x = 10;
		
		transform.eulerAngles = limitRotation;
	

		cameraZ = theCamera.localPosition;
		// Example: baseline pitch 5 and current pitch 10 give z = initial - 1.
		cameraZ.z = initialCameraZ + (initialCameraX-transform.eulerAngles.x)*0.2f;
		theCamera.localPosition = cameraZ;	
		
	}

	void ClickedWithin(){
		if(interfaceHidden){
			TweenAlpha.Begin(interfata, 1,1);
			interfaceHidden = !interfaceHidden;
		}
		
		else{
			if(pannableRectangle.Contains(Input.mousePosition)){
				TweenAlpha.Begin(interfata, 1,0);
				interfaceHidden = !interfaceHidden;
			}
		}
	}

	void Enable(){
		enabled = true;
	}
}
