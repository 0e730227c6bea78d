/*
 * One second after Start, flips this object's active state and reschedules itself.
 */
using UnityEngine;

public class BlinkingLight : MonoBehaviour {
	
	
	void Start () {
		Invoke("BlinkAndWait", 1);
	}
	
	void BlinkAndWait(){
		gameObject.SetActive(!gameObject.activeInHierarchy);
		Invoke("BlinkAndWait", 1);
	}
	
	
}
