/*
 * On click, sends ChangeWorld the world number parsed from this object's name.
 */
using UnityEngine;

public class WorldClicked : MonoBehaviour {

	void Start () {
	}
			
	void OnClick()
	{
		GameObject.Find("_Scripts").SendMessage("ChangeWorld", int.Parse(name), SendMessageOptions.RequireReceiver);
	}
}
