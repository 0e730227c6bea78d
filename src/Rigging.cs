/*
 * Scripted sabotage for the intro race; unless S.introPoint is 0, the component removes itself.
 * Past x 200 the car stops accelerating and loses 30 units/s of x speed per second, with its y
 * speed set to 0. The first such frame shows the sabotage dialog on the HUD camera and an
 * explosion on the car. Once the speed drops below 1, _Game's SimulateCarCrash runs once, which
 * ends the sequence.
 */
using System;
using UnityEngine;

public class Rigging : MonoBehaviour
{

	private PlayerControl car;
	public _Game script;
	private bool dialogShown;
	private bool coroutineStarted;
	
	private void Start ()
	{
		if (S.introPoint != 0) {
			Destroy(this);
			return;
		}
		car = GetComponent<PlayerControl>();
	}
	
	private void Update ()
	{
		if (transform.position.x > 200f && !coroutineStarted)
		{
			car.accelerate = false;
			car.rigidbody.velocity = new Vector3(car.rigidbody.velocity.x - Time.deltaTime * 30f, 0f);
			if (!dialogShown)
			{
				dialogShown = true;
				GameObject dialog = Instantiate(Resources.Load<GameObject>("DialogSabotage")) as GameObject;
				dialog.transform.parent = script.hudCamera;
				dialog.transform.localPosition = Vector3.zero;
				dialog.transform.localEulerAngles = Vector3.zero;
				dialog.transform.localScale = Vector3.one;
				dialog.GetComponent<DialogSabotage>().Initialize();
				GameObject explosion = Instantiate(Resources.Load<GameObject>("ExplosionSabotage")) as GameObject;
				explosion.transform.parent = transform;
				explosion.transform.localPosition = Vector3.zero;
				explosion.transform.localEulerAngles = Vector3.zero;
				explosion.transform.localScale = Vector3.one;
				explosion.SetActive(true);
			}

			if (car.rigidbody.velocity.x < 1f && !coroutineStarted)
			{
				coroutineStarted = true;
				script.SimulateCarCrash();
			}
		}
	}
}
