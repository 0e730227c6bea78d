/*
 * Shows the pause menu at a fixed position, or hides it.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	public void Show()
	{
		transform.position = new Vector3(0.5f, 0.5f, 50.82f);
		gameObject.SetActive(true);
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
