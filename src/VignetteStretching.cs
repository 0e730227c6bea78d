/*
 * Widens this object's x scale by 100 per unit of aspect ratio above 1.8, so an aspect of 2.0 adds
 * 20.
 */
using UnityEngine;

public class VignetteStretching : MonoBehaviour
{
	void Awake()
	{
		float aspect = (float)Screen.width / Screen.height;
		if (aspect > 1.8f)
		{
			transform.localScale = new Vector3(transform.localScale.x + (aspect - 1.8f) * 100, transform.localScale.y, transform.localScale.z);
		}
	}
}
