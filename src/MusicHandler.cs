/*
 * Plays background music through one static handler, which is set only when Awake runs with
 * S.lastScreen equal to TitleScreen; other instances just log a message and leave it unchanged.
 * The static methods route through that handler: SceneChange tweens the volume toward 0.4 for the
 * listed screens, Results fades out and back in before switching to the win or regular clip, and
 * ShutDownFromButton reapplies S.musicOn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicHandler : MonoBehaviour
{
	public AudioClip regularMusic;
	public AudioClip winMusic;

	static MusicHandler handler;

	public static void SceneChange(S.screens nextScene)
	{
		if (nextScene == S.screens.Garage || nextScene == S.screens.Dealer || nextScene == S.screens.CitySelect)
		{
			handler.ToneItDown();
		}
		else if (nextScene == S.screens.Game)
		{
			handler.ToneItDown();
		}
	}

	public static IEnumerator Results(bool won)
	{
		// Exits at once if no handler has been registered.
		if (handler == null)
		{
			yield break;
		}


		float time = 0.5f;

		TweenVolume.Begin(handler.gameObject, time, 0);
		yield return new WaitForSeconds(time);
		TweenVolume.Begin(handler.gameObject, time, 1);



		if (won)
		{
			handler.PlayWin();
		}
		else
		{
			handler.PlayRegular();
		}
	}

	void Awake()
	{
		if (S.lastScreen != S.screens.TitleScreen)
		{
			Debug.Log("omni has awaken " + S.currentScreen);
			return;
		}

		handler = this;
		UpdateSound();
	}

	public static void ShutDownFromButton()
	{
		handler.UpdateSound();
	}

	void UpdateSound()
	{
		if (!audio)
		{
			Debug.Log(name + " has no audio listener");
			return;
		}

		if (!S.musicOn)
		{
			audio.mute = true;
			return;
		}


		audio.mute = false;
		PlayRegular();
	}


	void PlayRegular()
	{
		audio.enabled = true;
		audio.loop = true;
		audio.clip = regularMusic;
		audio.Play();
	}
	void PlayWin()
	{
		audio.enabled = true;
		audio.loop = false;
		audio.clip = winMusic;
		audio.Play();
		CancelInvoke("CheckIfWinEnded");
		// Polling starts a second before the win clip ends and repeats every second, switching
		// back to looping regular music once playback stops.
		InvokeRepeating("CheckIfWinEnded", winMusic.length - 1, 1);
	}

	void CheckIfWinEnded()
	{

		if (!audio.isPlaying)
		{
			CancelInvoke("CheckIfWinEnded");
			PlayRegular();
		}

	}

	public void ToneItDown()
	{
		TweenVolume.Begin(gameObject, 5.5f, 0.4f);
	}

	public void TakeItUp()
	{
		TweenVolume.Begin(gameObject, 5.5f, 1);
	}

	public void ShutItDown()
	{
		TweenVolume.Begin(gameObject, 5.5f, 0);
	}
}
