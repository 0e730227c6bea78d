/*
 * Shows a modal dialog whose buttons call handler methods, named as strings, on the scripts object
 * through SendMessage. Show, ShowRateScreen and ShowFreeScreen each set the labels, button
 * positions and handler names, then TweenStuff slides the parts in one after another. Any button
 * calls Disappear, which sends HidePopUp and slides the dialog off. ForeverHide then deactivates
 * it and replays a Show that came in while it was visible. A single space stands for "no handler".
 * Update only acts on the free-coins screen, where it enables each offer button from the Garage
 * flags.
 */
using UnityEngine;
using System.Collections;

public class PopUp : MonoBehaviour
{
	public GameObject scripts;
	
	public Transform yesButton;
	public Transform noButton;
	public Transform laterButton;
	public UILabel messageLabel;
	public GameObject bg;
	public GameObject bg2;
	
	/// <summary>
	/// Names of methods on scripts; a single space means nothing is called.
	/// </summary>
	private string yesFunction;
	private string noFunction;
	
	
	public AudioClip onShow;
	public AudioClip click;
	
	private string hidePannel = "HidePopUp";
	
	private string message;
	private string yesLabel;
	private string nextYesFunction;
	private string nextNoFunction;
	/// <summary>
	/// When set, ForeverHide replays the queued Show. Each new call overwrites the queued fields,
	/// so only the latest one is kept.
	/// </summary>
	private bool rememberToReAppear = false;
	
	private bool freeCoins = false;
	
	private int leftButtonX = -136;
	private int rightButtonX = 136;
	
	public void Show(string _message, string _yesFunction =" ", string _noFunction =" ", string _yesLabel =" ")
	{
		// A Show that comes in while the dialog is visible is queued, not shown at once.
		if(gameObject.activeInHierarchy)
		{
			message = _message;
			nextYesFunction = _yesFunction;
			nextNoFunction = _noFunction;
			yesLabel = _yesLabel;
			rememberToReAppear = true;
			return;
		}
		
		freeCoins = false;
		
		// Each shown dialog marks all three offers available again.
		Garage.offer1Available = true;
		Garage.offer2Available = true;
		Garage.offer3Available = true;
		
		yesFunction = _yesFunction;
		noFunction = _noFunction;
		
		gameObject.SetActive(true);
		laterButton.gameObject.SetActive(false);
		// if no yes function specified, the button should read OK and Later should be disabled
		if(_yesFunction == " ")
		{
			yesButton.GetChild(0).GetComponent<UILabel>().text = "OK";
			// A lone OK button is centered, at the height of the transform's second child.
			yesButton.localPosition = new Vector3(0, transform.GetChild(1).localPosition.y); 
			noButton.gameObject.SetActive(false);
		}
		// else the buttons should read Yes or No
		else
		{
			// if no _yesLabel, there should be no "No" option
			//	this is in case we need a specific option
			if(_yesLabel == " ")
			{
				yesButton.GetChild(0).GetComponent<UILabel>().text = "YES";
				noButton.GetChild(0).GetComponent<UILabel>().text = "NO";
			}
			//otherwise we need an Ok option and that one
			else
			{
				noButton.GetChild(0).GetComponent<UILabel>().text = "OK";
				yesButton.GetChild(0).GetComponent<UILabel>().text = _yesLabel;
			}
			// Yes goes on the right at 136 and No on the left at -136.
			yesButton.localPosition = new Vector3(rightButtonX, -122);
			noButton.localPosition = new Vector3(leftButtonX, -122);
			noButton.gameObject.SetActive(true);
		}
		
		// The keyword "owned" is replaced by a message built from the current garage category.
		if(_message == "owned")
			_message = OwnedMessage();
		messageLabel.text = _message;
		audio.clip = onShow; audio.Play();
		TweenStuff();
	}
	
	
	public void ShowRateScreen(string _message, string _rateFunction=" ", string _neverFunction=" ")
	{
		freeCoins = false;
		
		
		yesFunction = _rateFunction;
		noFunction = _neverFunction;
		
		gameObject.SetActive(true);
		yesButton.GetChild(0).GetComponent<UILabel>().text = "RATE";
		// RATE sits centered above; DON'T ASK AGAIN and LATER share the row below at -210.
		yesButton.localPosition = new Vector3(0, -55);
		
		noButton.gameObject.SetActive(true);
		noButton.GetChild(0).GetComponent<UILabel>().text = "DON'T ASK AGAIN";
		noButton.localPosition = new Vector3(leftButtonX, -210);
		
		laterButton.gameObject.SetActive(true);
		laterButton.GetChild(0).GetComponent<UILabel>().text = "LATER";
		laterButton.localPosition = new Vector3(rightButtonX, -210);
		
		
		messageLabel.text = _message;
		audio.clip = onShow; audio.Play();
		TweenStuff();
	}
	public void ShowFreeScreen(string function1, string function2=" ")
	{
		// Unlike Show, this screen drops the call while the dialog is visible rather than queueing
		// it.
		if(gameObject.activeInHierarchy)
			return;
		
		freeCoins = true;
		
		yesFunction = function1;
		noFunction = function2;
		
		gameObject.SetActive(true);
		// Yes, labelled 2.500 COINS, calls function1; No, labelled 10.000 COINS, calls function2.
		// Update then enables or disables each one.
		yesButton.GetChild(0).GetComponent<UILabel>().text = "2.500 COINS";
		yesButton.localPosition = new Vector3(rightButtonX, -210);
		
		noButton.gameObject.SetActive(true);
		noButton.GetChild(0).GetComponent<UILabel>().text = "10.000 COINS";
		noButton.localPosition = new Vector3(leftButtonX, -210);
		
		laterButton.gameObject.SetActive(true);
		laterButton.GetChild(0).GetComponent<UILabel>().text = "CANCEL";
		laterButton.localPosition = new Vector3(0, -123);
		
		
		messageLabel.text = "Choose an offer:";
		
		audio.clip = onShow; audio.Play();
		TweenStuff();
	}
	
	public void YesButton()
	{
		if(yesFunction != " ")
		{
			Debug.Log("de aci?1");
			// RequireReceiver logs an error when scripts has no such method. NoButton uses
			// DontRequireReceiver instead.
			scripts.SendMessage(yesFunction, SendMessageOptions.RequireReceiver);
		}
		Disappear();
		audio.clip = click; audio.Play();
	}
	
	public void NoButton()
	{
		if(noFunction != null && noFunction != " ")
			scripts.SendMessage(noFunction, SendMessageOptions.DontRequireReceiver);
		Disappear();
		audio.clip = click; audio.Play();
	}
	
	public void Offer3()
	{
		Debug.Log("offer 3");
	}
	
	public void LaterButton()
	{
		// Later only closes the dialog; no handler is called.
		Disappear();
		audio.clip = click; audio.Play();
	}
	
	/// <summary>
	/// MoveFrom makes each part start off-screen and slide back to where the Show methods placed
	/// it. The background rises from y -666 and the rest come from x -1000, delayed 0, 0.2, 0.3,
	/// 0.4, 0.5 and 0.6 s.
	/// </summary>
	private void TweenStuff()
	{
		Hashtable args = new Hashtable();
		args.Add("time",0.4f);
		args.Add("islocal", true);
		args.Add("y", -666);
		iTween.MoveFrom(bg, args);
		args = new Hashtable();
		args.Add("time",0.4f);
		args.Add("delay", 0.2f);
		args.Add("islocal", true);
		args.Add("x", -1000);
		iTween.MoveFrom(bg2, args);
		args = new Hashtable();
		args.Add("time",0.4f);
		args.Add("delay", 0.3f);
		args.Add("islocal", true);
		args.Add("x", -1000);
		iTween.MoveFrom(messageLabel.gameObject, args);
		args = new Hashtable();
		args.Add("time",0.4f);
		args.Add("delay", 0.4f);
		args.Add("islocal", true);
		args.Add("x", -1000);
		iTween.MoveFrom(yesButton.gameObject, args);
		args = new Hashtable();
		args.Add("time",0.4f);
		args.Add("delay", 0.5f);
		args.Add("islocal", true);
		args.Add("x", -1000);
		iTween.MoveFrom(noButton.gameObject, args);
		args = new Hashtable();
		args.Add("time",0.4f);
		args.Add("delay", 0.6f);
		args.Add("islocal", true);
		args.Add("x", -1000);
		iTween.MoveFrom(laterButton.gameObject, args);
	}
	
	private void Disappear()
	{
		scripts.SendMessage(hidePannel, SendMessageOptions.RequireReceiver);
		Hashtable args = new Hashtable();
		args.Add("time",0.4f);
		args.Add("islocal", true);
		args.Add("oncomplete", "ForeverHide");
		// Slides right to local x 1200. ForeverHide is found on this same object because no
		// completion target is given.
		args.Add("x", 1200);
		iTween.MoveTo(gameObject, args);
	}
	
	private void ForeverHide()
	{
		gameObject.SetActive(false);
		// Moves the root back to the center so the next Show appears in place.
		transform.localPosition = Vector3.zero;
		if(rememberToReAppear)
		{
			rememberToReAppear = false;
			Show(message, nextYesFunction, nextNoFunction, yesLabel);
		}
	}
	
	private void Update()
	{
		if(!freeCoins)
			return;
		
		// offer1 controls the 10.000 button and offer2 the 2.500 button.
		if(!Garage.offer1Available)
		{
			noButton.GetComponent<UIButton>().isEnabled=false;
		}
		else
		{
			noButton.GetComponent<UIButton>().isEnabled=true;
		}
		
		if(!Garage.offer2Available)
		{
			yesButton.GetComponent<UIButton>().isEnabled=false;
		}
		else
		{
			yesButton.GetComponent<UIButton>().isEnabled=true;
		}		
	}
	
	/// <summary>
	/// Builds an upper-case line such as "YOU ALREADY OWN THESE WHEELS."; WEIGHT replaces the whole
	/// opening.
	/// </summary>
	private string OwnedMessage()
	{
		string text = "You already ";
		switch(Garage.currentCategName)
		{
			case "SHARKWING":
				text += "own this sharkwing";
				break;
			case "WHEELS":
				text += "own these wheels";
				break;
			case "VENT":
				text += "own this vent";
				break;
			case "SPOILER":
				text += "own this spoiler";
				break;
			case "STICKERS":
				text += "own these stickers";
				break;
			case "BODY COLOR":
				text += "own this body color";
				break;
			case "BRAKE PADS":
				text += "own these BRAKE PADS";
				break;
			case "SUSPENSION":
				text += "upgraded the suspension";
				break;
			case "WEIGHT":
				text = "Your car is already light";
				break;
			case "TURBO":
				text += "upgraded the turbo";
				break;
			case "NITRO":
				text += "own the nitro";
				break;
			case "ENGINE":
				text += "upgraded the engine";
				break;
			case "TIRES":
				text += "own these tires";
				break;
			default:
				Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
				break;
		}
		text+=".";
		return text.ToUpper();
	}
}
