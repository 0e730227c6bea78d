/*
 * Draws a rolling speedometer from three renderers whose texture offsets scroll: ones, tens and
 * hundreds. Start resets the offsets and the player speed and picks a display multiplier.
 * StartRace swaps the ones renderer to the blurred material and runs UpdateCountDown until
 * _Game.checkedForWin is set. Each frame the shown speed moves toward the scaled player speed and
 * scrolls the ones texture. The tens and hundreds textures advance 0.1 through iTween value tweens
 * each time the shown speed passes the next multiple of 10 or 100.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedScroll : MonoBehaviour
{
	public Renderer renderer1;
	public Renderer renderer10;
	public Renderer renderer100;
	
	public Material blurredNumbers;
	
	int secondDigit = 10;
	int thirdDigit = 100;
	
	Vector2 secondOffset = Vector2.zero;
	Vector2 thirdOffset = Vector2.zero;
	
	float amount = 1;
	
	public void Start()
	{
		renderer1.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
		renderer10.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
		renderer100.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
		
		PlayerControl.playerSpeed = 0;

		// An S.currentLevel of 15 gives 1.5; an S.introPoint of 1 or less forces the multiplier to
		// 1.
		amount = 1 + S.currentLevel / 30f;
		if (S.introPoint <= 1)
		{
			amount = 1;
		}
	}
	
	float currentShownSpeed;
	IEnumerator UpdateCountDown()
	{
		while (!_Game.checkedForWin)
		{
			if (_Game.paused)
			{
				yield return new WaitForSeconds(0.1f);
			}
			float diff = PlayerControl.playerSpeed*amount - currentShownSpeed;
			// A rise larger than Time.deltaTime is caught up in one step; otherwise the shown
			// value still climbs by 10 per second.
			if (diff > Time.deltaTime)
			{
				currentShownSpeed += diff;
			}
			else
			{
				currentShownSpeed += Time.deltaTime*10;
			}
			renderer1.material.SetTextureOffset("_MainTex", new Vector2(0, currentShownSpeed * 0.1f));
			renderer10.material.SetTextureOffset("_MainTex", secondOffset);
			renderer100.material.SetTextureOffset("_MainTex", thirdOffset);
			
			if (secondDigit < currentShownSpeed)
			{
				secondDigit += 10;
				Hashtable hash = new Hashtable();
				hash.Add("time", 0.2f);
				hash.Add("from", renderer10.material.GetTextureOffset("_MainTex").y);
				hash.Add("to", renderer10.material.GetTextureOffset("_MainTex").y + 0.1f);
				hash.Add("onUpdate", "UpdateSecondDigit");
				iTween.ValueTo(gameObject, hash);
			}
			
			if (thirdDigit < currentShownSpeed)
			{
				thirdDigit += 100;
				
				Hashtable hash = new Hashtable();
				hash.Add("time", 0.2f);
				hash.Add("from", renderer100.material.GetTextureOffset("_MainTex").y);
				hash.Add("to", renderer100.material.GetTextureOffset("_MainTex").y + 0.1f);
				hash.Add("onUpdate", "UpdateThirdDigit");
				iTween.ValueTo(gameObject, hash);
			}
			
			
			yield return null;
		}
		
		
		renderer1.material = renderer10.material;
	}
	
	
	public void StartRace()
	{
		renderer1.material = blurredNumbers;
		StartCoroutine(UpdateCountDown());
	}
	
	void UpdateSecondDigit(float updatedValue)
	{
		secondOffset.y = updatedValue;
	}
	
	void UpdateThirdDigit(float updatedValue)
	{
		thirdOffset.y = updatedValue;
	}
}
