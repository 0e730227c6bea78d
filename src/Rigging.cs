using System;
using UnityEngine;

/// <summary>
/// On the story intro only (introPoint 0) it stages a sabotage past x = 200: it cuts the pedal,
/// brakes, shows the dialog and explosion once, then triggers the crash below speed 1.
/// </summary>
public class Rigging : MonoBehaviour
{

	private PlayerControl car;
	public _Game script;
	private bool dialogShown;
	private bool coroutineStarted;
	
	private void Start ()
	{
		if (S.introPoint != 0) {
			UnityEngine.Object.Destroy(this);
			return;
		}
		this.car = GetComponent<PlayerControl>();
	}
	
	private void Update ()
	{
		if (transform.position.x > 200f && !coroutineStarted)
		{
			this.car.accelerate = false;
			this.car.rigidbody.velocity = new Vector3(this.car.rigidbody.velocity.x - Time.deltaTime * 30f, 0f);
			if (!dialogShown)
			{
				dialogShown = true;
				GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DialogSabotage")) as GameObject;
				gameObject.transform.parent = this.script.hudCamera;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localEulerAngles = Vector3.zero;
				gameObject.transform.localScale = Vector3.one;
				gameObject.GetComponent<DialogSabotage>().Initialize();
				GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ExplosionSabotage")) as GameObject;
				gameObject2.transform.parent = base.transform;
				gameObject2.transform.localPosition = Vector3.zero;
				gameObject2.transform.localEulerAngles = Vector3.zero;
				gameObject2.transform.localScale = Vector3.one;
				gameObject2.SetActive(true);
			}

			if (this.car.rigidbody.velocity.x < 1f && !coroutineStarted)
			{
				coroutineStarted = true;
				this.script.SimulateCarCrash();
			}
		}
	}
}
