/*
 * Handles one item in the parts list. A click sends the item's one-based number, parsed from its
 * name after the first four characters, together with its height to the Parts component three
 * levels up. Select and Unselect animate the highlight circle and the icon in and out.
 */
using UnityEngine;
using System.Collections;

public class PartClicked : MonoBehaviour {

	public GameObject 
	
	cercAlbastru,
	cercAlb,
	stickers,
	sprite;

	private const int
	selectedPosition = -20,
	initialPosition = 0;

	void OnClick(){
		// An item whose highlight circle is active is already selected, so repeat clicks are
		// ignored.
		if(cercAlbastru.activeInHierarchy)
			return;

		transform.parent.parent.parent.GetComponent<Parts>().SelectedItem(int.Parse(name.Substring(4)), transform.localPosition.y);
	}

	public void Select(){
		cercAlbastru.SetActive(true);

		iTween.ScaleTo(cercAlbastru, Vector3.one, 0.5f);
		// Sticker items show the texture child and the others show the sprite child, as
		// Parts.CreateList sets them, so only the visible one is animated.
		if(stickers.activeInHierarchy){
			iTween.ScaleTo(stickers, Vector3.one, 0.5f);
		}else{
			iTween.ScaleTo(sprite, Vector3.one, 0.5f);
		}

		iTween.ScaleTo(cercAlbastru, Vector3.one, 0.5f);

		Hashtable properties = new Hashtable();
		properties.Add("time", 0.5f);
		properties.Add("islocal", true);
		properties.Add("x", selectedPosition);
		iTween.MoveTo(cercAlbastru, properties);
		iTween.MoveTo(cercAlb, properties);
		if(stickers.activeInHierarchy){
			iTween.MoveTo(stickers, properties);
		}else{
			iTween.MoveTo(sprite, properties);
		}
	}

	public void Unselect(){
		Hashtable properties = new Hashtable();
		properties.Add("time", 0.5f);
		properties.Add("scale", Vector3.zero);
		// Hide deactivates the circle only when its shrink finishes; until then OnClick still
		// ignores this item.
		properties.Add("oncomplete", "Hide");
		properties.Add("oncompletetarget", gameObject);
		iTween.ScaleTo(cercAlbastru, properties);
		if(stickers.activeInHierarchy){
			iTween.ScaleTo(stickers, new Vector3(0.7f, 0.7f), 0.5f);
		}else{
			iTween.ScaleTo(sprite, new Vector3(0.7f, 0.7f), 0.5f);
		}


		properties = new Hashtable();
		properties.Add("time", 0.5f);
		properties.Add("islocal", true);
		properties.Add("x", initialPosition);
		iTween.MoveTo(cercAlbastru, properties);
		iTween.MoveTo(cercAlb, properties);
		if(stickers.activeInHierarchy){
			iTween.MoveTo(stickers, properties);
		}else{
			iTween.MoveTo(sprite, properties);
		}
	}

	void Hide(){
		cercAlbastru.SetActive(false);
	}
}
