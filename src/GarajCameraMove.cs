/*
 * Turns the garage camera rig by mouse drag with inertia, clamps its pitch, and moves the child
 * camera along its local z as pitch changes. A short tap inside pannableRectangle fades the
 * interface out, and any tap fades it back in. The static flags let a popup or dropdown freeze it.
 * UpdateToPosition swings the rig to a preset angle and blocks input until that tween ends.
 */
using UnityEngine;
using System.Collections;

public class GarajCameraMove : MonoBehaviour {
	[HideInInspector] public Rect pannableRectangle;
	public static bool dropDownIsOn, popUpIsOn;
	public GameObject interfata;

	private Vector3	limitRotation;
	private Transform theCamera;
	private float initialCameraZ;
	private Vector3 cameraZ;
	private float initialCameraX;
	private bool 
		wasPlaying = true,
		transitionToPart,
		clickedIn = true;
	public static bool 
		interfaceHidden;

	private float timeClicked;
	private Vector3 posClicked, newRot = Vector3.zero;
	/// <summary>
	/// Euler targets for UpdateToPosition, indexed by part; a zero entry means no camera move for
	/// that part.
	/// </summary>
	private Vector3[] partsPositions = {
		new Vector3(10f, 155f),
		new Vector3(0f, 90f),
		new Vector3(10f, -21f),
		new Vector3(0f, -81f),
		new Vector3(0f, -81f),
		new Vector3(0f, 37f),

		new Vector3(0f, -81f),
		new Vector3(0f, 0f),
		new Vector3(0f, 0f),
		new Vector3(0f, 0f),
		new Vector3(0f, 0f),
		new Vector3(0f, 0f),
		new Vector3(0f, 0f),
		new Vector3(0f, 0f),
		new Vector3(0f, 0f)

	};

	void Awake(){
		// These statics are reset on load because static fields outlive a scene.
		dropDownIsOn = popUpIsOn = interfaceHidden = false;
	}

	void Start(){
		theCamera = transform.GetChild(0);
		initialCameraZ = theCamera.localPosition.z;
		cameraZ = theCamera.localPosition;
	}

	void Update(){
		if(popUpIsOn || dropDownIsOn)
			return;

		// Runs once the intro animation has stopped. On the first such frame it captures the
		// camera distance and pitch as a baseline and starts a slow yaw spin of -0.05 degrees per
		// frame.
		if(!animation.isPlaying){
			if(wasPlaying){
				wasPlaying = false;
				newRot = new Vector3(0f, -0.05f);
				initialCameraZ = theCamera.localPosition.z;
				initialCameraX = transform.eulerAngles.x;
			}
			// Distance follows pitch: each degree the rig tilts below its baseline moves the
			// camera 0.2 units along local z. Example: baseline 10 and pitch 0 gives +2.
			cameraZ.z = initialCameraZ + (initialCameraX - transform.eulerAngles.x)*0.2f;
			theCamera.localPosition = cameraZ;
			if(transitionToPart)
				return;
		}
		if(Input.GetMouseButtonDown(0)){
			timeClicked = Time.time;
			posClicked = Input.mousePosition;
			Vector2 position = new Vector2(posClicked.x, Screen.height - posClicked.y);
			// Mouse y is flipped to GUI coordinates, with a top-left origin, before the rectangle
			// test; while the interface is hidden, a press anywhere allows dragging.
			clickedIn = (pannableRectangle.Contains(position) || interfaceHidden);
		}

		// A tap is a release within 0.2 s of the press, with less than 10 pixels of movement on
		// each axis.
		if(Input.GetMouseButtonUp(0) && Time.time-timeClicked<0.2f){
			float checkDistX = posClicked.x-Input.mousePosition.x;
			float checkDistY = posClicked.y-Input.mousePosition.y;
			checkDistX = Mathf.Abs(checkDistX);
			checkDistY = Mathf.Abs(checkDistY);
			if(checkDistX<10f && checkDistY<10f){
				ClickedWithin();
			} 
		}
		if(!clickedIn)
			return;

		if(Input.GetMouseButton(0)){
			newRot = new Vector3(-Input.GetAxis("Mouse Y"), Input.GetAxis("Mouse X"));

		}else{
			// With no button held, the last rotation shrinks by 1% per frame, which gives the spin
			// its inertia.
			newRot *= 0.99f;
		}
		transform.Rotate(newRot);
		// Roll is zeroed and pitch clamped. Unity reports angles from 0 to 360, so angles above
		// 150 snap to 0 and angles between 10 and 150 snap to 10; for example, 355 becomes 0 and
		// 25 becomes 10.
		limitRotation = transform.eulerAngles;
		limitRotation.z = 0;
		if(transform.eulerAngles.x<0 || transform.eulerAngles.x>150)
			limitRotation.x = 0;
		if(transform.eulerAngles.x>10)
			if(transform.eulerAngles.x<150)
				limitRotation.x = 10;

		transform.eulerAngles = limitRotation;
	}

	public void UpdateToPosition(int currentPart){
		if(partsPositions[currentPart]==Vector3.zero)
			return;
		// Stops any running rotation tween first; transitionToPart then blocks input until
		// TweenCompleted clears it.
		iTween.Stop(gameObject);
		transitionToPart = true;
		Hashtable ht = new Hashtable();
		ht.Add("speed", 30);
		ht.Add("rotation", partsPositions[currentPart]);
		ht.Add("easetype", iTween.EaseType.easeOutExpo);
		ht.Add("onComplete", "TweenCompleted");
		iTween.RotateTo(gameObject, ht);
	}

	void ClickedWithin(){
		if(interfaceHidden){
			TweenAlpha.Begin(interfata, 1f, 1f);
			interfaceHidden = !interfaceHidden;
		}else{
			Vector2 position = new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);

			if(pannableRectangle.Contains(position)){
				TweenAlpha.Begin(interfata, 1f, 0f);
				interfaceHidden = !interfaceHidden;
			}
		}
	}

	void TweenCompleted(){
		transitionToPart = false;
	}
}
