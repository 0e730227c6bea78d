/*
 * Turns the attached light on only at high quality; an object without a light is deactivated.
 */
using UnityEngine;

public class SpotLightQuality : MonoBehaviour
{
	private void Awake ()
	{
		if (this.light) {
			this.light.enabled = S.qualityHigh;
		}
		else {
			this.gameObject.SetActive(false);
		}
	}
}
