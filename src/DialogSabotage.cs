using UnityEngine;
using System.Collections;

public class DialogSabotage : MonoBehaviour
{
	public Transform character;
	public TextMesh dialog;
	string dialogText = "Your car has been sabotaged!";

	public void Initialize()
	{
		character.localPosition = new Vector3(S.width * 0.5f, character.localPosition.y);

		dialog.text = dialogText;

		Hashtable tweenParams1 = new Hashtable();
		tweenParams1.Add("time", 0.4f);
		tweenParams1.Add("islocal", true);
		// MoveFrom starts the character 5 units to the right and slides it back to its current x.
		tweenParams1.Add("x", character.localPosition.x + 5);
		iTween.MoveFrom(character.gameObject, tweenParams1);

		// Assumes the second child of the sibling "HUD" is the panel to lower by 3 units.
		Transform UIPanel = transform.parent.FindChild("HUD").GetChild(1);
		Hashtable tweenParams11 = new Hashtable();
		tweenParams11.Add("time", 0.4f);
		tweenParams11.Add("islocal", true);
		tweenParams11.Add("y", UIPanel.localPosition.y - 3);
		iTween.MoveTo(UIPanel.gameObject, tweenParams11);


	}

}
