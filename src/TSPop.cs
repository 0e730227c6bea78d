/*
 * Shows a modal message with either one OK button or YES and NO buttons. A press sends the stored
 * method name as a message and then hides the popup. A single space as a method name means no
 * action.
 */
using UnityEngine;

// Popup for Yes or No
public class TSPop : MonoBehaviour 
{
	public GameObject scripts;
	public Transform yesButton;
	public Transform noButton;
	public UILabel messageLabel;
	
	string yesFunction;
	string noFunction;
	
	int leftButtonX = -130;
	int rightButtonX = 130;
	
	public void Show(string _message, string _yesFunction = " ", string _noFunction = " ")
	{
		yesFunction = _yesFunction;
		noFunction = _noFunction;
		
		gameObject.SetActive(true);
	
		// With no yes handler, the lone button is centered. Otherwise YES goes right at 130 and NO
		// left at -130, all at the height of child 1.
		if (_yesFunction == " ")
		{
			yesButton.GetChild(0).GetComponent<UILabel>().text = "OK";
			yesButton.localPosition = new Vector3(0,transform.GetChild(1).localPosition.y);
			noButton.gameObject.SetActive(false);	
		}
		else
		{
			yesButton.GetChild(0).GetComponent<UILabel>().text = "YES";
			yesButton.localPosition = new Vector3(rightButtonX,transform.GetChild(1).localPosition.y);
			noButton.localPosition = new Vector3(leftButtonX,transform.GetChild(1).localPosition.y);
			noButton.gameObject.SetActive(true);
		}
		
		messageLabel.text = _message;
		
		
	}
		
	public void YesButton()
	{
		if (yesFunction!=" ")
		{
			if ( yesFunction == "ExitApp")
			{
				// ExitApp goes to the object named _Scripts rather than scripts, and the return
				// skips Disappear.
				GameObject.Find("_Scripts").SendMessage(yesFunction,SendMessageOptions.RequireReceiver);
				return;
			}
			else
				scripts.SendMessage(yesFunction, SendMessageOptions.RequireReceiver);
		}
			Disappear();
	}
	
	public void NoButton()
	{
		// DontRequireReceiver lets the no message go out without an error when nothing handles it.
		if (noFunction!=null && noFunction!=" ")
			scripts.SendMessage(noFunction, SendMessageOptions.DontRequireReceiver);
		
		Disappear();
	}
	
	void Disappear()
	{
		gameObject.SetActive(false);
	}
}
