/*
 * Plays the engine clip when sound is on and raises its pitch with the static RPM, which other
 * code sets. StopSound fades the volume by 0.05 every 0.05 seconds until it reaches zero.
 */
using UnityEngine;

public class EngineSoundRPM : MonoBehaviour {

	public AudioClip engine1;
	public static float RPM;
	private AudioSource source;

	// Use this for initialization
	void Start () {
		RPM=0;
		source = GetComponent<AudioSource>();
		
		if(!S.soundOn){
			gameObject.SetActive(false);
			enabled = false;
		}
		else{
			gameObject.SetActive(true);
			source.clip = engine1;
			source.Play();
		}
	}
	
	void OnApplicationPause(bool pauseStatus){
	}

	// Update is called once per frame
	void Update () {

		// Pitch is 1 + 3 × RPM, so RPM 0.5 gives 2.5.
		source.pitch=1+RPM*3;
	}
	
	public void StopSound(){
		StartCoroutine(TurnDown());
	}
	
	System.Collections.IEnumerator TurnDown(){
		while(source.volume > 0){
			source.volume -=0.05f;
			yield return new WaitForSeconds(0.05f);
		}
	}

	void OnDisable(){
	}
}
