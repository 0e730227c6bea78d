/*
 * On Awake, mutes the object's AudioSource when S.soundOn is off, and logs when the object has
 * none.
 */
using UnityEngine;

public class SoundHandler : MonoBehaviour 
{
	void Awake()
	{
		UpdateSound();
	}
	
	void UpdateSound()
	{
		if (!audio)
		{
			Debug.Log(name + " has no audio listener");
			return;
		}
		
		audio.mute = !S.soundOn;
	}
}
