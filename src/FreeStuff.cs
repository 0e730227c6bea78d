using UnityEngine;

/// <summary>
/// Records this as the current screen on load.
/// </summary>
public class FreeStuff : MonoBehaviour 
{
	void Start () 
	{
		S.currentScreen = S.screens.FreeStuff;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
