/*
 * Slides the parts list in from the right, fills its ten fixed item slots for the category Garage
 * passes in, and tracks the selected item. An open panel first slides out, then rebuilds through
 * Appear. Selections go back to Garage.SelectPart. Owned marks come from the car's saved part
 * arrays, and currentPart and currentCateg are static, so all instances share them.
 */
using UnityEngine;
using System.Collections;

public class Parts : MonoBehaviour {

	private const byte wholeListDelay = 1;

	private static int 
					currentPart = -1, currentCateg = -1;
	public 
		Garage main;
	public CheckMouseOffset cameraRect;
	public Transform scroll, selected, background;
	public Sprite[] sharkIcons;
	public Sprite[] wheelsIcons;
	public Sprite[] ventIcons;
	public Sprite[] spoilersIcons;
	private Sprite[][] categ;
	private Transform[] items;
	private static byte[] totalComponents = new byte[5];

	/// <summary>
	/// Starts hidden and parked off the right edge. Here totalComponents is indexed 0 shark wing, 1
	/// wheels, 2 vent, 3 spoiler and 4 stickers, and the sticker count is fixed at 10. Item slots
	/// are found by the names Item1 to Item10.
	/// </summary>
	void Awake(){
		gameObject.SetActive(false);
		totalComponents[0] = (byte)sharkIcons.Length;
		totalComponents[1] = (byte)wheelsIcons.Length;
		totalComponents[2] = (byte)ventIcons.Length;
		totalComponents[3] = (byte)spoilersIcons.Length;
		totalComponents[4] = 10;

		categ = new Sprite[][]{sharkIcons, wheelsIcons, ventIcons, spoilersIcons};

		Vector3 pos = transform.localPosition;
		pos.x = S.nguiWidth*0.5f+240f;
		transform.localPosition = pos;
		items = new Transform[10];
		for(int i=0; i<10; i++){
			items[i] = scroll.FindChild("Item"+(i+1));
		}
	}

	//from outside
	public void ChangePannel(int currentCategory){
		// Garage numbers categories from 1, and this panel from 0. A visible panel left of
		// widthInPixels+240 is on screen, so it slides out before rebuilding; otherwise it is
		// built directly.
		currentCateg = currentCategory-1;
		iTween.Stop(gameObject);
		if(gameObject.activeInHierarchy)
			if(transform.localPosition.x<S.widthInPixels+240){
				ChangeBG();
			}else{
				Appear();
			}
		else
			Appear();
	}

	public void ShowOwnedIcon(int currentItem){
		// currentItem is the one-based number used by Garage's selections, so item 1 is slot 0;
		// child 3 is the owned mark.
		items[currentItem-1].GetChild(3).gameObject.SetActive(true);
	}

	//from outside
	public void HidePannel(){
		iTween.Stop(gameObject);
		Invoke("WaitAndHide", 0.05f);
	}

	//private
	void Appear(){
		CreateList();
		ShowBG();
		selected.localPosition = new Vector3(selected.localPosition.x, 214f);
		selected.gameObject.SetActive(false);
		// Items are staged at x 275 and slide one after another to x 6. Slot i starts at y 136-70i
		// and waits 1+0.15i s, so slot 2 sits at y -4 and starts at 1.3 s.
		SpringPanel.Begin(transform.GetChild(0).gameObject, new Vector3(0f, 28f), 100);
		Hashtable data = new Hashtable();
		data.Add("time", 0.6f);
		data.Add("islocal", true);
		data.Add("x", 6);
		data.Add("easetype", iTween.EaseType.easeOutExpo);
		data.Add("delay", wholeListDelay);

		for(int i=0; i<totalComponents[currentCateg]; i++){
			data["delay"] = wholeListDelay + 0.15f*i;
			iTween.Stop(items[i].gameObject);
			items[i].localPosition = new Vector3(275f, 136-i*70);
			iTween.MoveTo(items[i].gameObject, data);
		}
	}

	//private
	void CreateList(){
		// Slots beyond the category's count are hidden. In each shown slot, child 0 is the price
		// label, child 1 the icon sprite, child 2 the sticker texture and child 3 the owned mark.
		selected.localPosition = new Vector3(0f, 260f);
		bool stickers = currentCateg==4;

		byte[] boughtItems = GetBoughtItems();
		if(currentCateg==2 || currentCateg==0){
			background.GetChild(1).gameObject.SetActive(false);
			background.GetChild(2).gameObject.SetActive(false);
		}else{
			background.GetChild(1).gameObject.SetActive(true);
			background.GetChild(2).gameObject.SetActive(true);
		}
		for(int i=0; i<10; i++){
			if(i<totalComponents[currentCateg]){
				Transform currentItem = items[i];
				currentItem.gameObject.SetActive(true);
				currentItem.GetChild(1).gameObject.SetActive(!stickers);
				currentItem.GetChild(2).gameObject.SetActive(stickers);
				currentItem.GetChild(3).gameObject.SetActive(boughtItems[i]>0);
				currentItem.GetChild(1).localPosition = Vector3.zero;
				currentItem.GetChild(2).localPosition = Vector3.zero;
				currentItem.GetChild(4).localPosition = Vector3.zero;
				currentItem.GetChild(5).gameObject.SetActive(false);
				if(!stickers){
					int price = 0;
					// Wheel prices (Garage category 2) use the slot index, and every other
					// category uses the index plus one.
					if(Garage.currentCateg==2){
						price = Purchases.GetPrice(i);
					}else{
						price = Purchases.GetPrice(i+1);
					}
					currentItem.GetChild(0).GetComponent<UILabel>().text = price.ToString();
					currentItem.GetChild(1).localScale = new Vector3(0.7f, 0.7f, 0.7f);
					currentItem.GetChild(1).GetComponent<UI2DSprite>().sprite2D = categ[currentCateg][i];
				}else{//sticker
					// Sticker prices and textures are offset by Variables.currentSticker(), so
					// with an offset of 20 the first slot loads Stickers/21.
					currentItem.GetChild(0).GetComponent<UILabel>().text = Purchases.GetPrice(Variables.currentSticker()+i+1).ToString();
					currentItem.GetChild(2).GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("Stickers/"+(Variables.currentSticker()+(i+1)));
				}
			}else{
				items[i].gameObject.SetActive(false);
			}
		}
	}

	//private
	void ShowBG(){
		gameObject.SetActive(true);
		iTween.Stop(gameObject);
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.6f);
		ht.Add("islocal", true);
		ht.Add("x", S.widthInPixels);
		ht.Add("oncomplete", "BGShown");
		transform.localPosition = new Vector3(S.widthInPixels+240, 0f);
		iTween.MoveTo(gameObject, ht);
	}

	//private
	void BGShown(){
		// cameraRect.SetRect is called once the panel has finished sliding in, and Disappear calls
		// it again after the panel leaves.
		cameraRect.SetRect();
	}

	//private
	void ChangeBG(){
		iTween.Stop(gameObject);
		Invoke("WaitAndChangeBG", 0.05f);
	}

	/// <summary>
	/// Slides the current list past the right edge, then rebuilds it for the new category through
	/// Appear.
	/// </summary>
	void WaitAndChangeBG(){
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.6f);
		ht.Add("islocal", true);
		ht.Add("x", S.widthInPixels + 270f);
		ht.Add("oncomplete", "Appear");
		iTween.MoveTo(gameObject, ht);
	}

	/// <summary>
	/// Turns a saved part array into ten owned flags, where each stored value n marks slot n-1; for
	/// example, {0, 3} marks slot 2. Zero values are skipped, except for wheels, where every stored
	/// value marks a slot. An unknown category yields no marks.
	/// </summary>
	byte[] GetBoughtItems(){
		byte[] singleList;
		if(currentCateg==0){
			singleList = (byte[])S.getCarProperty( S.car.shark );
		}else if(currentCateg==1){
			singleList = (byte[])S.getCarProperty( S.car.jante );
		}else if(currentCateg==2){
			singleList = (byte[])S.getCarProperty( S.car.vent );
		}else if(currentCateg==3){
			singleList = (byte[])S.getCarProperty( S.car.spoiler );
		}else if(currentCateg==4){
			singleList = (byte[])S.getCarProperty( S.car.sticker );
		}else{
			Debug.Log("aaaaaaaaaaaaaaaaaaaaaaa "+currentCateg);
			singleList = new byte[1];
		}
			
		byte[] list = new byte[10];
		for(int i=0; i<singleList.Length; i++){
			if(currentCateg==1){
				list[singleList[i]-1] = 1;			
			}else{
				if(singleList[i]>0){
					list[singleList[i]-1] = 1;	
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Unselects the previously highlighted slot if it differs, then reports the one-based item to
	/// Garage and highlights the new slot. The selection marker jumps to the clicked height and,
	/// after 0.05 s, slides to x -240.
	/// </summary>
	public void SelectedItem(int currentItem=-1, float pos=-800){
		if(currentPart!=-1 && currentPart!=currentItem-1){
			items[currentPart].GetComponent<PartClicked>().Unselect();
		}
		currentPart = currentItem-1;
		main.SelectPart(currentItem);
		items[currentPart].GetComponent<PartClicked>().Select();

		iTween.Stop(selected.gameObject);

		selected.localPosition = new Vector3(0f, pos);
		selected.gameObject.SetActive(true);
		Invoke("WaitAndTween", 0.05f);
	}

	void WaitAndTween(){
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.3f);
		ht.Add("x", -240);
		ht.Add("islocal", true);

		iTween.MoveTo(selected.gameObject, ht);
	}

	/// <summary>
	/// Slides the panel off to widthInPixels+240, then Disappear refreshes the camera rectangle and
	/// deactivates the panel.
	/// </summary>
	void WaitAndHide(){
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.5f);
		ht.Add("islocal", true);
		ht.Add("x", S.widthInPixels+240);
		ht.Add("oncomplete", "Disappear");
		iTween.MoveTo(gameObject, ht);
	}

	void Disappear(){
		cameraRect.SetRect();
		gameObject.SetActive(false);
	}
}
