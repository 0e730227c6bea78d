using UnityEngine;
using System.Collections;

public class GasManager : MonoBehaviour 
{
	public UILabel gasLabel;
	
	void Start()
	{
		Initialize();
	}
	
	// Shows the gas left out of the full tank of 5, e.g. "3/5".
	public void Initialize()
	{
		gasLabel.text = S.gas + "/5";
	}
}
