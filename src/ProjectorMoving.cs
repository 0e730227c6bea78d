/*
 * Each frame, moves this object back along local z by the player car's speed times factor, and
 * jumps it from below -8 back to 4 to make a loop.
 */
using UnityEngine;

public class ProjectorMoving : MonoBehaviour
{

	public Transform playerCar;
	public float factor;
	private PlayerControl playerCtrl;
	private Vector3 nextPosition;
	
	private void Start ()
	{
		nextPosition = transform.localPosition;
		playerCtrl = playerCar.GetComponent<PlayerControl>();
	}
	
	private void Update ()
	{
		nextPosition.z -= playerCtrl.speed * factor;
		transform.localPosition = nextPosition;
		if (transform.localPosition.z < -8f) {
			nextPosition.z = 4f;
			transform.localPosition = nextPosition;
		}
	}
}
