/*
 * Drives the tachometer and the nitro gauge. FixedUpdate sets the needle angle from player.RPM,
 * tints the halo and shift arrows by that angle, and passes a 0..1 RPM value to EngineSoundRPM.
 * GearUp tweens the needle, which pauses direct RPM tracking until FinishNeedleTween clears
 * needleTween; it also pulses the gear badge and slides a label in. NitroPress runs a coroutine
 * that keeps the gauge in step with player.nitroFuel while player.nitroIsOn holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudHandler : MonoBehaviour
{
	public static int lastLabel = 0;
	const float needleCoeficinet = -0.27f;
	/// <summary>
	/// Shift window, in needle z degrees: from -76 to -108 the halo fades from white to firstGreen;
	/// from -108 to -135 it fades to lastGreen and shows the up arrow; below -135 it turns red and
	/// shows the down arrow.
	/// </summary>
	const int earlyShift = -76;
	const int goodShift = -108;
	const int perfectShift = -135;
	/// <summary>
	/// The gauge shows this value minus nitroFuel, so a nitroFuel of 0.5 gives 0.505.
	/// </summary>
	const float notToSubstractFrom = 1.005f;

	public Transform needle;


	public GameObject gearUp;
	public GameObject arrowUp;
	public GameObject arrowDown;

	public Transform labels;

	[HideInInspector]
	public bool needleTween;
	public PlayerControl player;
	public NitroHUD nos;
	public Color lastGreen;
	public Color firstGreen;
	Vector3 needleRotation;
	float colorCoeficient;
	SpriteRenderer needleHalo;
	float needleRot;
	float normalizedRPM;

	void Start()
	{
		needleRotation = needle.localEulerAngles;
		needleHalo = needle.GetChild(0).GetComponent<SpriteRenderer>();

		if (player.nitroFuel < 0.01f)
		{
			nos.gameObject.SetActive(false);
		}
		nos.UpdateNitro(notToSubstractFrom - player.nitroFuel);

	}
	void FixedUpdate()
	{
		if (!needleTween)
		{
			// An RPM of 500 gives z = -135, the start of the red zone.
			needleRotation.z = player.RPM * needleCoeficinet;
			needle.localEulerAngles = needleRotation;

			ColorizeHalo(needleRotation.z);
		}
		else
		{
			// The tweened angle reads back in the range 0..360, so 360 is subtracted to match the
			// negative thresholds.
			ColorizeHalo(needle.localEulerAngles.z - 360);
		}
		needleRot = needle.localEulerAngles.z;
		if (needleRot < 0.01f)
		{
			needleRot = 360;
		}
		// An angle near 0 counts as 360; the map sends 360 to 0 and 190 to 1, so an angle of 275
		// gives 0.5.
		normalizedRPM = Mathf.InverseLerp(360, 190, needleRot);
		EngineSoundRPM.RPM = normalizedRPM;
	}

	void ColorizeHalo(float needleRotationZ)
	{
		if (needleRotationZ < earlyShift && needleRotationZ > goodShift)
		{
			colorCoeficient = Mathf.InverseLerp(earlyShift, goodShift, needleRotationZ);
			needleHalo.color = Color.Lerp(Color.white, firstGreen, colorCoeficient);
			arrowUp.SetActive(false);
			arrowDown.SetActive(false);
		}
		else if (needleRotationZ < goodShift && needleRotationZ > perfectShift)
		{
			colorCoeficient = Mathf.InverseLerp(goodShift, perfectShift, needleRotationZ);
			needleHalo.color = Color.Lerp(firstGreen, lastGreen, colorCoeficient);
			arrowUp.SetActive(true);
			arrowDown.SetActive(false);
		}
		else if (needleRotationZ < perfectShift)
		{
			needleHalo.color = Color.red;
			arrowUp.SetActive(false);
			arrowDown.SetActive(true);
		}
		else
		{
			needleHalo.color = Color.white;
			arrowUp.SetActive(false);
			arrowDown.SetActive(false);
		}
	}

	public void GearUp()
	{
		gearUp.transform.GetChild(0).GetComponent<TextMesh>().text = (S.currentGear + 1).ToString();

		Hashtable tweenParams = new Hashtable();
		tweenParams.Add("speed", 20f * (S.selectedCar + 10));
		tweenParams.Add("easeType", iTween.EaseType.linear);
		tweenParams.Add("isLocal", true);
		tweenParams.Add("oncomplete", "FinishNeedleTween");
		tweenParams.Add("oncompletetarget", gameObject);
		//b walue = 730
		//a value needleRot = 360
		// delta = b - a = 370
		// x value = RPM * coefficient = 7200f RPM ==> 370f nedleRot = -136;		 

		tweenParams.Add("z", player.RPM * needleCoeficinet * 2);

		// needleTween stops FixedUpdate from writing the angle until the tween calls
		// FinishNeedleTween.
		iTween.RotateTo(needle.gameObject, tweenParams);
		needleTween = true;

		tweenParams = new Hashtable();
		tweenParams.Add("time", 0.1f);
		tweenParams.Add("easetype", iTween.EaseType.linear);
		tweenParams.Add("scale", new Vector3(0.8f, 0.8f, 0.8f));
		tweenParams.Add("oncomplete", "ReleaseGearUp");
		tweenParams.Add("oncompletetarget", gameObject);

		iTween.ScaleTo(gearUp, tweenParams);

		BringLabel();
	}


	void FinishNeedleTween()
	{
		needleTween = false;
	}


	void BringLabel()
	{
		Hashtable tweenparam = new Hashtable();
		tweenparam.Add("islocal", true);
		tweenparam.Add("time", 0.3f);
		tweenparam.Add("x", 0);

		// Stopping old tweens first lets a quick second shift restart the slide in to x 0 and, a
		// second later, out to x -4.74.
		GameObject go = labels.GetChild(lastLabel).gameObject;

		iTween.Stop(go);
		iTween.MoveTo(go, tweenparam);

		tweenparam = new Hashtable();
		tweenparam.Add("islocal", true);
		tweenparam.Add("time", 0.3f);
		tweenparam.Add("delay", 1);
		tweenparam.Add("x", -4.74f);
		iTween.MoveTo(go, tweenparam);
	}

	void ReleaseGearUp()
	{
		iTween.ScaleTo(gearUp, Vector3.one, 0.1f);
	}



	public void NitroPress()
	{
		if (player.nitroFuel < 0.001f)
		{
			return;
		}
		nos.StartNitro();
		StartCoroutine(UpdateNosHUD());
	}

	public void NitroRelease()
	{
		nos.EndNitro();
		player.nitroIsOn = false;
	}

	IEnumerator UpdateNosHUD()
	{
		// Ends when NitroRelease clears nitroIsOn; at zero fuel it ends the effects but keeps
		// looping while the flag stays set.
		while (player.nitroIsOn)
		{
			if (player.nitroFuel > 0)
			{
				nos.UpdateNitro(notToSubstractFrom - player.nitroFuel);
			}
			else
			{
				nos.EndNitro();
			}
			yield return null;
		}
	}

}
