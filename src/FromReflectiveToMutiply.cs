/*
 * On low quality, switches both materials to a mobile multiply particle shader during Awake,
 * before any Start runs.
 */
using UnityEngine;

public class FromReflectiveToMutiply : MonoBehaviour {
	public Material vitrina;
	public Material windows;

	// Use this for initialization
	void Awake () {
		if(!S.qualityHigh)
		{
			vitrina.shader=Shader.Find("Mobile/Particles/Multiply");
			windows.shader=Shader.Find("Mobile/Particles/Multiply");

		}
	}
	

}
