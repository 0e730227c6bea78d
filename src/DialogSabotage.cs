/*
 * Shows the sabotage dialog when Initialize is called: it sets the message, places the character
 * at S.width * 0.5, animates it in and moves a HUD panel down 3 units, all over 0.4 seconds.
 */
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

		Hashtable characterTween = new Hashtable();
		characterTween.Add("time", 0.4f);
		characterTween.Add("islocal", true);
		characterTween.Add("x", character.localPosition.x + 5);
		// MoveFrom starts the character 5 units right of the position just set and animates it
		// back there.
		iTween.MoveFrom(character.gameObject, characterTween);

		// The panel moved is the second child of the sibling object named HUD.
		Transform hudPanel = transform.parent.FindChild("HUD").GetChild(1);
		Hashtable panelTween = new Hashtable();
		panelTween.Add("time", 0.4f);
		panelTween.Add("islocal", true);
		panelTween.Add("y", hudPanel.localPosition.y - 3);
		iTween.MoveTo(hudPanel.gameObject, panelTween);


	}

}
