/*
 * Spins the object by deltaRot each physics step, by default one degree about z.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour 
{
	public Vector3 deltaRot = new Vector3(0,0,1f);
	void FixedUpdate () 
	{
		transform.Rotate(deltaRot);	
	}
}
