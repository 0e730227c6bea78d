/*
 * Shows the nitro gauge: the material's _Cutoff sets the ring fill and the needle turns with it,
 * while StartNitro and EndNitro toggle the needle's child and both audio sources.
 */
using UnityEngine;

public class NitroHUD : MonoBehaviour
{
	public Material circle;
	public Transform needle;

	void Start()
	{
		circle.SetFloat("_Cutoff", 0.01f);
		needle.localEulerAngles = new Vector3(0, 0, 90);
		needle.GetChild(0).gameObject.SetActive(false);

	}


	public void StartNitro()
	{

		needle.GetChild(0).gameObject.SetActive(true);
		audio.Play();
		needle.audio.Play();

	}

	public void UpdateNitro(float nosValue)
	{
		circle.SetFloat("_Cutoff", nosValue);
		Vector3 needleAngles = needle.localEulerAngles;
		// A value of 0.5 turns the needle to 270 degrees.
		needleAngles.z = nosValue * 360 + 90;
		needle.localEulerAngles = needleAngles;

	}

	public void EndNitro()
	{
		needle.GetChild(0).gameObject.SetActive(false);
		audio.Stop();
		needle.audio.Stop();

	}
}
