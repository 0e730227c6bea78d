/*
 * Reports a clicked swatch's number and x position to the parent Colors, growing it to height 90;
 * Unselect shrinks it to 60.
 */
using UnityEngine;

public class ColorClicked : MonoBehaviour 
{
	void OnClick()
	{
		transform.parent.GetComponent<Colors>().SelectedItem(int.Parse(name.Substring(4)), transform.localPosition.x);
		TweenHeight.Begin(GetComponent<UI2DSprite>(), 0.5f, 90);
	}
	public void Unselect()
	{
		TweenHeight.Begin(GetComponent<UI2DSprite>(), 0.5f, 60);
	}
}
