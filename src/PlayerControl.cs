/*
 * Player car built on Car. Start sets up the selected car (index plus one) and a finish mark 45
 * units before S.finishLine. FixedUpdate publishes the car's x speed in a static field, and
 * PlayerGearUp allows a shift only when the race has started, the car is below its top gear and no
 * needle tween is running.
 */
using UnityEngine;

public class PlayerControl : Car
{

	public HudHandler hudHandler;
	private int finishingLine;
	private bool finished;
	public static float playerSpeed;
	
	private void Start()
	{
		finishingLine = S.finishLine - 45;
		nitroIsOn = false;
		CarInitialize(S.selectedCar + 1);
	}

	public void StartRace(){
		StartRaceCar();
	}

	private void FixedUpdate ()
	{
		playerSpeed = rigidbody.velocity.x;
		
		CarUpdate();
		if (transform.position.x > finishingLine && !finished) {
			finished = true;
		}
	}

	public bool PlayerGearUp ()
	{
		if (!started || currentGear == gears || hudHandler.needleTween) {
			return false;
		}
		GearUp();
		return true;
	}
}
