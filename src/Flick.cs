/*
 * Cycles the material's _TintColor through five alpha steps, one per physics step, wrapping the
 * counter at 5.
 */
using UnityEngine;

public class Flick : MonoBehaviour {
	
	byte i;
	Color[] colors={
		new Color(0.25f, 0.65f, 0.3f, 0.3f),
		new Color(0.25f, 0.65f, 0.5f, 0.5f),
		new Color(0.25f, 0.65f, 0.8f, 0.8f),
		new Color(0.25f, 0.65f, 0.9f, 0.9f),
		new Color(0.25f, 0.65f, 1f, 1f)};

	void Start () {
	
	}
	
	void FixedUpdate () {
		i++;
		if(i==5)
			i=0;
		renderer.material.SetColor("_TintColor",colors[i]);
	}
}
