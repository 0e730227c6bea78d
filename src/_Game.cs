/*
 * Controls a race scene. Awake resets the static race flags, sets S.finishLine from S.worldNumber
 * (400, then 500 for world 2 and 600 for world 3 and up) and moves the finish line there. Once the
 * car passes that x, CheckTheFinishLine compares the car and bot positions to decide the result.
 * FadeAndStop then reports the result and fades the black overlay in, and SlowMotionOver plays the
 * results animations and fades the overlay out. SimulateCarCrash reports a loss, fades to black
 * and changes to the Story screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game controller class for the GAME state
/// </summary>
public class _Game : MonoBehaviour
{
	public static bool paused;
	
	public enum phases { animation, waitForImput, countdown, race, end }

	public static int gamePhase = 0;
	
	public CameraFollowSharp camScript;
	public Transform car;
	public Transform bot;
	public Transform linieDeFinish;
	
	public Transform hudCamera;
	public ResultsPopUp results;

	public GUITexture blackGuiT;

	bool won;
	/// <summary>
	/// Static so that other scripts, such as SpeedScroll's loop, can see that the race has ended;
	/// Awake resets it for each race.
	/// </summary>
	public static bool checkedForWin;


	//AudioRPM
	public EngineSoundRPM soundRPM;



	int pointToFinish;

	void Awake()
	{
		gamePhase = 0;

		S.currentScreen = S.screens.Game;
		S.finishLine = 400;

		// gears

		S.gearChanged = new int[7];

		if (S.worldNumber == 2)
		{
			S.finishLine = 500;
		}
		if (S.worldNumber >= 3)
		{
			S.finishLine = 600;
		}

		checkedForWin = false;

		// Gives a player who owns no cars a copy of the selected car's data.
		if (S.ownedCars.Count == 0)
		{
			S.ownedCars.Add((ArrayList)Variables.cars[S.selectedCar].Clone());
		}


		GA.API.Design.NewEvent("Lvl", S.currentLevel);

		pointToFinish = S.finishLine;

		linieDeFinish.position = new Vector3(S.finishLine, linieDeFinish.position.y, linieDeFinish.position.z);

		RenderSettings.fog = S.qualityHigh;
	}
	void Update()
	{
		// checkedForWin, set inside CheckTheFinishLine, keeps this block from running again on
		// later frames.
		if (car.position.x > pointToFinish && !checkedForWin)
		{
			camScript.enabled = false;
			CheckTheFinishLine();
			
			StartCoroutine(FadeAndStop());

			soundRPM.StopSound();
		}
	}

	void CheckTheFinishLine()
	{
		if (checkedForWin)
			return;

		checkedForWin = true;

		won = false;
		// A tie in x counts as a loss.
		if (car.position.x > bot.position.x)
		{
			won = true;
		}

		if (won && S.introPoint >= 2)
		{
			results.CrossedTheLine();
		}
	}


	IEnumerator FadeAndStop()
	{
		camScript.finished = true;
		camScript.enabled = false;


		EngineSoundRPM.RPM = 0;
		
		
		//Music Results
		StartCoroutine(MusicHandler.Results(won));



		
		results.LevelFinished(won);

		#region Fade Overlay
		blackGuiT.color = new Color(0, 0, 0, 0);
		blackGuiT.gameObject.SetActive(true);
		// Alpha rises by Time.deltaTime each frame, so at time scale 1 the fade takes about 0.95
		// seconds.
		while (blackGuiT.color.a < 0.95f)
		{
			blackGuiT.color = new Color(0, 0, 0, blackGuiT.color.a + Time.deltaTime);
			yield return null;
		}
		#endregion
		SlowMotionOver();
	}



	public void SimulateCarCrash()
	{
		StartCoroutine("CrashCoroutine");

		soundRPM.StopSound();
	}

	IEnumerator CrashCoroutine()
	{
		results.LevelFinished(false);

		#region Pe Negru

		blackGuiT.color = new Color(0, 0, 0, 0);
		blackGuiT.gameObject.SetActive(true);
		while (blackGuiT.color.a < 0.95f)
		{
			blackGuiT.color = new Color(0, 0, 0, blackGuiT.color.a + Time.deltaTime);
			yield return null;
		}

		#endregion


		S.ChangeScreen(S.screens.Story);
	}

	//iar in faza a doua
	void SlowMotionOver()
	{

		camScript.animation.enabled = true;
		camScript.animation.Play("Dinamica Camera Results");

		GameObject hudCameraSprite = hudCamera.GetChild(0).gameObject;
		hudCameraSprite.SetActive(true);
		hudCameraSprite.animation.enabled = true;
		hudCameraSprite.animation.Play("Black Camera Results");



		hudCamera.FindChild("HUD").gameObject.SetActive(false);
		
		results.ShowResults();
		
		#region Fade Overlay

		StartCoroutine(BlackGuiTOut());

		#endregion
	}

	IEnumerator BlackGuiTOut()
	{
		// Fades back out at the same rate, then disables the overlay.
		while (blackGuiT.color.a > 0.01f)
		{
			blackGuiT.color = new Color(0, 0, 0, blackGuiT.color.a - Time.deltaTime);
			yield return null;
		}
		blackGuiT.gameObject.SetActive(false);
	}
}
