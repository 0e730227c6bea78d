/*
 * On Awake, switches the children named FMOD Listener and Sunet RPM on or off to match S.soundOn.
 */
using UnityEngine;

public class ActivateRPM : MonoBehaviour {
	
	void Awake () {
		if(S.soundOn){
			transform.FindChild("FMOD Listener").gameObject.SetActive(true);
			transform.FindChild("Sunet RPM").gameObject.SetActive(true);
		}else{
			transform.FindChild("FMOD Listener").gameObject.SetActive(false);
			transform.FindChild("Sunet RPM").gameObject.SetActive(false);
		}
	}
	
}
