/*
 * Drives the race HUD: each frame it places the car and rival markers on the progress bar, shows
 * metres left, and turns keys and mouse clicks on GUI colliders into named button presses. Touched
 * sends those names to the player car, the HUD, the camera countdown, pause and screen changes.
 * Untouched and Unpressed undo held pedal and nitro presses. A first-race tutorial is driven by
 * the tutorialPhase string, which StartRace, the RPM check in Update and successful gear shifts
 * advance. Pause lives in the static _Game.paused and freezes the game through Time.timeScale.
 */
using System;
using System.Collections;
using UnityEngine;

public class InputChecker : MonoBehaviour
{
	/// <summary>
	/// Holds a tutorialPhases member name as a string; Update tests for the "waitFor" prefix, so
	/// waiting phases must keep that prefix.
	/// </summary>
	public string tutorialPhase = "accelerate";

	public LayerMask guiL;
	public Transform acceleratie;
	private Vector3 nextCarSymbol;
	private Vector3 nextBotSymbol;
	public Transform nos;
	public Transform gearUp;
	public Transform car;
	public Transform carSymbol;
	public Transform bot;
	public Transform botSymbol;
	public SpeedScroll scroll;
	public HudHandler hudHandler;
	public PauseMenu pauseMenu;
	public CameraFollowSharp camScript;
	public TextMesh distanceText;
	public AudioSource carAccelSound;
	public AudioSource pauseButtonClick;
	private PlayerControl playerControl;
	private Vector3 actualPoint;
	private Collider2D button;
	private float carSymbolWidth;
	private float finishLineX = 600f;
	
	/// <summary>
	/// For pedal, nitro and clutch, the id that pressed the control; 99 marks a free slot, which
	/// Untouched restores.
	/// </summary>
	private int[] toBeUntouched = new int[]{99,99,99};
	
	private Color startSky = new Color(0.5f, 0.5f, 0.5f);
	private Color endSky = new Color(0.0588f, 0.2f, 0.2588f);
	private Color startFog = new Color(0.21176f, 0.2666f, 0.3098f);
	private Color endFog = new Color(0.0156f, 0.09019f, 0.1411f);

	private Transform tutorial;
	private bool tutorialIsOn;
	private bool raceStarted;
	/// <summary>
	/// Per-frame step for the pre-race pulse of the accelerate button, which moves between about
	/// 0.8 and 1.
	/// </summary>
	private Vector3 deltaScale = new Vector3(0.01f, 0.01f, 0.01f);
	private Vector3 newScale = Vector3.one;
	private bool accelerate;

	private enum tutorialPhases
	{
		accelerate,
		waitForOPT,
		waitForShift,
		waitForOPT2,
		waitForShift2,
		finished
	}

	private void Awake ()
	{
		// Screen size in world units, shared through S; the halves are 0.501 of the size, slightly
		// more than half.
		Vector3 topRight = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 6f));
		Vector3 bottomLeft = camera.ScreenToWorldPoint(Vector3.zero);
		S.width = topRight.x - bottomLeft.x;
		S.height = topRight.y - bottomLeft.y;
		S.widthHalf = S.width * 0.501f;
		S.heightHalf = S.height * 0.501f;

		// The tutorial appears only while S.levelsDone[1] is 0; it waits at x 8.92 under the HUD
		// until Tutorial() moves it to the origin.
		tutorialIsOn = S.levelsDone[1] == 0;
		if (tutorialIsOn){
			tutorial = (Instantiate(Resources.Load<GameObject>("TutorialInGame")) as GameObject).transform;
			tutorial.parent = hudHandler.transform;
			tutorial.name = "Tutorial";
			tutorial.localPosition = new Vector3(8.924343f, 0f,0f);
			tutorial.localEulerAngles = Vector3.zero;
			tutorial.localScale = new Vector3(.82f,.82f,.82f);
		}
	}

	private void Start ()
	{
		// With the +80 offset that Update adds to a car's x, a car at x -80 maps to the start of
		// the bar and a car at S.finishLine maps to its end.
		finishLineX = S.finishLine + 80;
		carSymbolWidth = S.widthHalf * 2f - 2.7f;
		actualPoint = camera.ScreenToWorldPoint(new Vector3(0f, 0f, 6f));
		startFog = RenderSettings.fogColor;
		// t is the fraction of an 1800-second cycle since startup; at Time.time 900, t is 0.5 and
		// sky and fog sit halfway between their start and end colours.
		float t = Time.time % 1800f / 1800f;
		RenderSettings.skybox.SetColor("_Tint", startSky + (endSky - startSky) * t);
		RenderSettings.fogColor = startFog + (endFog - startFog) * t;
		actualPoint = camera.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 6f));
		nextCarSymbol = carSymbol.localPosition;
		nextBotSymbol = botSymbol.localPosition;
		playerControl = car.GetComponent<PlayerControl>();
		if (tutorialIsOn) {
			tutorialPhase = tutorialPhases.accelerate.ToString();
			Tutorial();
		}
	}

	public void StartRace ()
	{
		// The collider is disabled so the accelerate button cannot be hit again while it slides
		// away.
		acceleratie.GetComponent<BoxCollider2D>().enabled = false;
		raceStarted = true;
		scroll.StartRace();
		gearUp.gameObject.SetActive(true);
		gearUp.parent.GetChild(1).gameObject.SetActive(false);
		// Slides the accelerate panel right, past the screen edge, in 0.2 s; iTween then calls
		// RemoveAcc on this object by name, and RemoveAcc destroys the panel.
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.2f);
		hashtable.Add("x", S.widthHalf + 1.24f);
		hashtable.Add("islocal", true);
		hashtable.Add("easetype", iTween.EaseType.easeInBack);
		hashtable.Add("oncomplete", "RemoveAcc");
		hashtable.Add("oncompletetarget", gameObject);
		iTween.MoveTo(acceleratie.parent.gameObject, hashtable);
		Color color = gearUp.parent.GetComponent<SpriteRenderer>().color;
		color.a = 1f;
		gearUp.parent.GetComponent<SpriteRenderer>().color = color;
		color = gearUp.GetComponent<TextMesh>().color;
		color.a = 1f;
		gearUp.GetComponent<TextMesh>().color = color;
		// The tutorial enters waitForOPT hidden; Update shows it again once RPM passes 350.
		if (tutorial) {
			tutorialPhase = tutorialPhases.waitForOPT.ToString(); 
			tutorial.gameObject.SetActive(false);
		}		
		PlayAccelSound();
	}

	private void RemoveAcc ()
	{
		Destroy(acceleratie.parent.gameObject);
	}

	private void Tutorial(){
		// The object is activated on every call, so in waitForShift, which has no branch, repeated
		// calls from Update keep it shown.
		tutorial.gameObject.SetActive(true);
		if (tutorialPhase == tutorialPhases.accelerate.ToString()){
			tutorial.GetChild(0).GetComponent<TextMesh>().text = "ACCELERATE USING SPACE\nAND KEEP IT IN\nTHE GREEN ZONE";
			tutorial.localPosition = Vector3.zero;
		}
		else if (tutorialPhase == tutorialPhases.waitForOPT.ToString()){
			tutorial.GetChild(0).GetComponent<TextMesh>().text = "NOW SHIFT THE GEAR\nPRESS UP ARROW KEY";
			tutorial.localPosition = Vector3.zero;
			tutorialPhase = tutorialPhases.waitForShift.ToString();
		}
		else if (tutorialPhase == tutorialPhases.waitForOPT2.ToString()){
			tutorial.GetChild(0).GetComponent<TextMesh>().text = "SHIFT AGAIN!";
			tutorial.localPosition = Vector3.zero;
			tutorialPhase = tutorialPhases.waitForShift2.ToString();
		}
		else if (tutorialPhase == tutorialPhases.finished.ToString()){
			Destroy(tutorial.gameObject);
			// Clearing the reference makes the later checks of tutorial in StartRace and Touched
			// skip it.
			tutorial = null;
		}
	}

	private void Update ()
	{
		// Example: with S.finishLine at 520, finishLineX is 600, so a car at x 220 sits at
		// 300/600, half of carSymbolWidth, and the text reads 300m. The distance never shows below
		// 0.
		nextCarSymbol.x = (car.position.x + 80f) / finishLineX * carSymbolWidth;
		carSymbol.localPosition = nextCarSymbol;
		nextBotSymbol.x = (bot.position.x + 80f) / finishLineX * carSymbolWidth;
		botSymbol.localPosition = nextBotSymbol;
		int metresLeft = Mathf.Max((int)(finishLineX - car.position.x - 80f), 0);
		distanceText.text = metresLeft + "m";
		// Before the race, holding the pedal shrinks the accelerate button by 0.01 per frame to
		// about 0.8; releasing it grows the button back to 1.
		if (!raceStarted){
			if (accelerate)
			{
				if (newScale.x > 0.8f)
				{
					newScale -= deltaScale;
				}
			}
			else if (newScale.x < 1f) {
				newScale += deltaScale;
			}
			acceleratie.localScale = newScale;
		}
		
		if (tutorialIsOn && tutorialPhase.StartsWith("waitFor") && playerControl.RPM > 350f){
			Tutorial();
		}
		
		// Keys use the same button names as the GUI colliders and the same id 88, so a key and a
		// mouse press share the held-control slots.
		if (Input.GetKeyDown(KeyCode.Escape)){
			Touched("PauseBtn", 88);
		}
		
		if (Input.GetButtonDown("Jump")){
			Touched("Pedala", 88);
		}
		if (Input.GetButtonUp("Jump")){
			Unpressed("Pedala");
		}
		if (Input.GetButtonDown("Nitro")){
			Touched("Nitro", 88);
		}
		if (Input.GetButtonUp("Nitro")){
			Unpressed("Nitro");
		}
		if (Input.GetButtonDown("Up")){
			Touched("GearUp", 88);
		}
		if (Input.GetButtonDown("Clutch")){
			Touched("Clutch", 88);
		}
		if (Input.GetButtonUp("Clutch")){
			Unpressed("Clutch");
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Takes the click point at depth 8 and tests it against the guiL layers; the hit
			// collider's name becomes the button name.
			actualPoint = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8f));
			button = Physics2D.OverlapPoint(actualPoint, guiL);
			// While the game is paused, every click counts as the pause button, whatever it hits.
			if (_Game.paused) {
				Touched("PauseBtn", 88);
			}
			else if (button) {
				Touched(button.name, 88);
			}
		}
		if (Input.GetMouseButtonUp(0)) {
			Untouched(88);
		}
	}

	
	/// <summary>
	/// Menu and pause names are handled before the paused check; driving controls after it are
	/// ignored while the game is paused.
	/// </summary>
	private void Touched (string button, int id = 88)
	{
		if (button == "Resume") {
			PauseGame();
		}
		if (button == "Garage") {
			audio.Play();
			// ShowInterstitial sends its argument as a message to this object, so the string must
			// name a method here, such as ChangeToGarage.
			ShowInterstitial("ChangeToGarage");
		}
		if (button == "Map") {
			audio.Play();
			ShowInterstitial("ChangeToCitySelect");
		}
		if (button == "Dealer") {
			audio.Play();
			StartCoroutine(WaitAndChangeToDealer());
		}
		if (button == "Retry") {
			GA.API.Design.NewEvent("Retry", S.currentLevel);
			audio.Play();
			ShowInterstitial("RetryButton");
		}
		if (button == "Continue") {
			audio.Play();
			StartCoroutine(WaitAndChangeToStory());
		}
		if (button == "DoMore") {
			audio.Play();
			S.DoMore();
		}
		if (button == "PauseBtn") {
			if (transform.FindChild("_results").gameObject.activeInHierarchy){
				return;
			}

			// In phases 2 and 3 this button toggles pause; in phases 0 and 1 it starts the
			// countdown, as the pedal does.
			if (_Game.gamePhase == 3 || _Game.gamePhase == 2) {
				PauseGame();
				return;
			}
			else if (_Game.gamePhase == 0) {
				camScript.StartCountDown();
			}
			else if (_Game.gamePhase == 1){
				camScript.ActuallyStartCountdown();
			}
		}
		if (_Game.paused) {
			return;
		}
		if (button == "Pedala") {
			accelerate = true;
			playerControl.Accelerate();
			
			if (_Game.gamePhase == 1){
				camScript.ActuallyStartCountdown();
			}
			if (_Game.gamePhase == 0) {
				camScript.StartCountDown();
			}
			toBeUntouched[0] = id;
		}
		if (button == "Nitro") {
			// The HUD reacts only when NitroOn reports that nitro started.
			if (playerControl.NitroOn()) {
				hudHandler.NitroPress();
			}
			toBeUntouched[1] = id;
		}
		// PlayerGearUp refuses before the start, in the top gear, or while the HUD needle is still
		// tweening; only a successful shift runs the HUD, camera and sound effects.
		if (button == "GearUp" && playerControl.PlayerGearUp()) {
			hudHandler.GearUp();
			camScript.ChangeGear();
			PlayAccelSound();
			// A successful shift closes the prompt. The first shift moves the tutorial to
			// waitForOPT2; any later shift finishes it and destroys it.
			if (tutorialIsOn && tutorial) {
				tutorial.gameObject.SetActive(false);
				Time.timeScale = 1f;
				if (tutorialPhase == tutorialPhases.waitForShift.ToString()){
					tutorialPhase = tutorialPhases.waitForOPT2.ToString();
				}
				else{
					tutorialPhase = tutorialPhases.finished.ToString();
					Tutorial();
				}
			}
		}
	}
	
	private void PlayAccelSound(){
		carAccelSound.Play();
	}

	private void ShowInterstitial(string nextScreen)
	{
		HUDFPS.Log(nextScreen);
		// With RequireReceiver, Unity logs an error if no method of that name exists on this
		// GameObject.
		gameObject.SendMessage(nextScreen, SendMessageOptions.RequireReceiver);
	}
	
	private void RetryButton()
	{
		StartCoroutine(WaitAndChangeToGame());
	}

	private void ChangeToGarage()
	{
		HUDFPS.Log("WaitAndChangeToGarage");
		StartCoroutine(WaitAndChangeToGarage());
	}

	private void ChangeToCitySelect()
	{
		HUDFPS.Log("WaitAndChangeToCitySelect");
		StartCoroutine(WaitAndChangeToCitySelect());
	}

	/// <summary>
	/// Each screen change waits 0.2 s of scaled game time before calling S.ChangeScreen.
	/// </summary>
	private IEnumerator WaitAndChangeToGarage(){
		yield return new WaitForSeconds(0.2f);
		S.ChangeScreen(S.screens.Garage);
	}
	
	private IEnumerator WaitAndChangeToCitySelect(){
		yield return new WaitForSeconds(0.2f);
		S.ChangeScreen(S.screens.CitySelect);
	}
	
	private IEnumerator WaitAndChangeToDealer(){
		yield return new WaitForSeconds(0.2f);
		S.ChangeScreen(S.screens.Dealer);
	}
	
	private IEnumerator WaitAndChangeToGame(){
		yield return new WaitForSeconds(0.2f);
		S.ChangeScreen(S.screens.Game);
	}
	
	private IEnumerator WaitAndChangeToStory(){
		yield return new WaitForSeconds(0.2f);
		S.ChangeScreen(S.screens.Story);
	}
	
	/// <summary>
	/// Each matching slot is reset to 99 before its release, so a second release with the same id
	/// does nothing.
	/// </summary>
	private void Untouched (int fingerId)
	{
		if (toBeUntouched[0] == fingerId) {
			toBeUntouched[0] = 99;
			Unpressed("Pedala");
		}
		if (toBeUntouched[1] == fingerId) {
			toBeUntouched[1] = 99;
			Unpressed("Nitro");
		}
		if (toBeUntouched[2] == fingerId) {
			toBeUntouched[2] = 99;
			Unpressed("Clutch");
		}
	}

	/// <summary>
	/// Releasing the pedal also lets the pre-race accelerate button grow back.
	/// </summary>
	private void Unpressed (string button)
	{
		if (button == "Pedala") {
			playerControl.Decelerate();
			accelerate = false;
		}
		if (button == "Nitro") {
			hudHandler.NitroRelease();
			playerControl.NitroOff();
		}
	}
	
	private void OnApplicationPause(bool paused)
	{
		// Going to the background pauses a running game. Otherwise PauseGame, which toggles, runs
		// only while an object named LoadingManager exists.
		if (paused && !_Game.paused) {
			PauseGame();
		}
		else if (GameObject.Find("LoadingManager")) {
			PauseGame();
		}
	}

	private void PauseGame ()
	{
		if (transform.FindChild("_results").gameObject.activeInHierarchy){
			return;
		}
		_Game.paused = !_Game.paused;
		pauseButtonClick.Play();
		// Disabling the camera's AudioListener mutes the game while it is paused; timeScale 0
		// freezes physics and scaled time.
		camScript.GetComponent<AudioListener>().enabled = !_Game.paused;
		if (_Game.paused) {
			Time.timeScale = 0f;
			pauseMenu.Show();
		}
		else {
			Time.timeScale = 1f;
			pauseMenu.Hide();
		}
	}
}
