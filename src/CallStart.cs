/*
 * Forwards a StartGame call to the assigned Countdown component.
 */
using UnityEngine;

public class CallStart : MonoBehaviour
{
	public Countdown countDown;

	public void StartGame()
	{
		countDown.StartGame();
	}
}
