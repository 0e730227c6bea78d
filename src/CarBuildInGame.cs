/*
 * Builds the visible car at runtime inside a body container whose parent is named "__Car_Player"
 * or "__Car_Bot". Start picks the model, wheel, parts and sticker from saved player data or level
 * data and instantiates the model from Resources. It then sets shaders and colour by quality and
 * intro state, and attaches optional spoiler, vent and shark-wing parts. Next it lifts the
 * container so the wheels meet the ground and moves the parent's wheel objects onto the model's
 * wheel spots, filling them with wheel prefabs. Last it places shadow and nitro objects and
 * applies the sticker. BalanceOnStart chains into BalanceComeback through iTween to tilt the body
 * and shift faruri, then return both.
 */
using UnityEngine;
using System.Collections;

public class CarBuildInGame : MonoBehaviour {
	public GameObject faruri;
	private int currentCar;
	private int currentSticker;

void Start(){
			
		
		// These defaults stand when the parent name matches neither branch; currentCar then stays
		// 0.
		int wheelNumber=2;
		int eleron=0;
		int vent=0;
		int shark=0;
		
		if(transform.parent.name=="__Car_Bot")
		{
			currentCar=(int)Variables.GetLevelDetails(Variables.level.car);
		
			byte[] choice=(byte[])S.getCarProperty(S.car.jante);
			// A bot takes the player's chosen wheel index minus one.
			wheelNumber=choice[0]-1;
		
			// A result of 0 or below falls back to wheel 2.
			if(wheelNumber<=0)
				wheelNumber=2;
		
		}else if(transform.parent.name=="__Car_Player")
		{
			// selectedCar counts from zero, while model resource names count from one.
			currentCar=S.selectedCar+1;
			
			byte[] choice=(byte[])S.getCarProperty(S.car.jante);
			wheelNumber=choice[0];
			
			choice=(byte[])S.getCarProperty(S.car.spoiler);
			eleron=choice[0];

			choice=(byte[])S.getCarProperty(S.car.vent);
			vent=choice[0];
			
			choice=(byte[])S.getCarProperty(S.car.shark);
			shark=choice[0];
			
			choice=(byte[])S.getCarProperty(S.car.sticker);
			currentSticker=choice[0];
			
		}
		
		string carPath = "Masini/Masina_"+currentCar;
		// Above 35 the resource index shifts down by 2, so car 36 loads Masina_34.
		if (currentCar > 35)
						carPath = "Masini/Masina_" + (currentCar-2);
		GameObject target=Instantiate(Resources.Load<GameObject>(carPath)) as GameObject;
		
		target.SetActive(true);
		
		// The model hangs under the container's first child; ChangeSticker reaches its renderer
		// through that same chain of first children.
		target.transform.parent=transform.GetChild(0);
		target.transform.localPosition=new Vector3(0,0);
		
		// When introPoint is 1, the prefab's own shaders and colours are kept.
		if(S.introPoint!=1)
		{
		if(S.qualityHigh)
		{
				target.transform.GetChild(0).renderer.materials[0].shader=Shader.Find("Reflective/Diffuse Transperant");
				target.transform.GetChild(0).renderer.materials[1].shader=Shader.Find("Reflective/Diffuse");
		}
		else{
				Debug.Log(transform.parent.name);
				target.transform.GetChild(0).renderer.materials[0].shader=Shader.Find("Transparent/Diffuse");
				target.transform.GetChild(0).renderer.materials[1].shader=Shader.Find("Mobile/Diffuse");
		}
		}
		
		
		if(transform.parent.name=="__Car_Bot")
		{
			int colorIndex;
			
			// A bot using the player's selected car takes the saved colour minus one, with a saved
			// 0 mapped to 1.
			if(currentCar==S.selectedCar+1)
			{
				colorIndex=(int)S.getCarProperty(S.car.carColor);
				colorIndex--;
				
				if(colorIndex==-1)
					colorIndex=1;
			}else
			{
				// Other bots cycle through five colours by level, so level 7 gives index 2.
				colorIndex=S.currentLevel%5;
			}


			if(S.introPoint!=1)
			{
			target.transform.GetChild(0).renderer.materials[0].color=Variables.getCarColor (false,colorIndex);
				Debug.Log(name+colorIndex);
			}
		}
		else if(S.introPoint!=1)
			target.transform.GetChild(0).renderer.materials[0].color=Variables.getCarColor(false);
		
		
		
		// Zeroing yaw makes the model face the track whatever the prefab's rotation.
		Vector3 angles=target.transform.eulerAngles;
		angles.y=0;
		
		target.transform.eulerAngles=angles;
		
		BoxCollider myBox=target.transform.FindChild("car").GetComponent<BoxCollider>();
		// The collider of the child "car" shrinks to 70 percent in each dimension.
		myBox.size*=0.7f;
	
		Transform spoilerMount=target.transform.FindChild("Eleron");
		// A part is added only if the model has the mount and the choice is nonzero; bots keep 0
		// for every part, so they get none.
		if(spoilerMount && eleron!=0)
		{
			GameObject spoilerPart=Instantiate(Resources.Load<GameObject>("CarParts/Eleron/Eleron"+eleron)) as GameObject;
			if(!S.qualityHigh)
			{
				spoilerPart.renderer.materials[0].shader = Shader.Find("Mobile/Diffuse");
				Debug.Log(spoilerPart.renderer.materials[0].shader);
			}
			spoilerPart.SetActive(true);
			spoilerPart.transform.parent=spoilerMount;
			spoilerPart.transform.localPosition=new Vector3(0,0);
			spoilerPart.transform.localEulerAngles=new Vector3(270,0);
			
		}
		Transform ventMount=target.transform.FindChild("Ventilatie");
		if(ventMount && vent!=0)
		{
			GameObject ventPart=Instantiate(Resources.Load<GameObject>("CarParts/Vent/vent"+vent)) as GameObject;
			
			if(!S.qualityHigh)
			{
				ventPart.renderer.materials[0].shader = Shader.Find("Mobile/Diffuse");
				Debug.Log(ventPart.renderer.materials[0].shader);
			}
			
			ventPart.SetActive(true);
			ventPart.transform.parent=ventMount;
			ventPart.transform.localPosition=Vector3.zero;
			ventPart.transform.localEulerAngles=new Vector3(270,0,0);
			ventPart.transform.localScale = Vector3.one;
		
		}
		Transform sharkMount=target.transform.FindChild("Shark_Wing");
		if(sharkMount && shark!=0)
		{
			GameObject sharkPart=Instantiate(Resources.Load<GameObject>("CarParts/Shark/shark_wing"+shark)) as GameObject;
			if(!S.qualityHigh)
			{
				sharkPart.renderer.materials[0].shader = Shader.Find("Mobile/Diffuse");
				Debug.Log(sharkPart.renderer.materials[0].shader);
			}
			sharkPart.SetActive(true);
			sharkPart.transform.parent=sharkMount;
			sharkPart.transform.localPosition=new Vector3(0,0);
			sharkPart.transform.localEulerAngles=new Vector3(270,0);
			sharkPart.transform.localScale = Vector3.one;
			
		}
		
		Vector3 position=transform.position;
		
		// The container is lifted so Wheel1 sits on the ground: 0.265 times its y scale minus its
		// local y. Scale 1 with local y 0.1 gives y 0.165.
		float dist=0.265f* target.transform.FindChild("Wheel1").localScale.y;  // distanta fata de podea

			position.y=dist-target.	transform.FindChild("Wheel1").localPosition.y;
		
		transform.position=position;
		
		GameObject wheel=Resources.Load<GameObject>("Roti/roata_"+wheelNumber);
		
		
		if(!S.qualityHigh)
		{
			// This changes the prefab's shared material, so every wheel using that material gets
			// the shader.
			wheel.renderer.sharedMaterials[0].shader = Shader.Find("Diffuse");
		}
		
		// The same prefab is cloned each pass, and wheel then points at the last clone, so the wheel
		// colour below is set on that clone's shared material.
		for(int i=1;i<=4;i++)
		{
			wheel.name="roata_"+wheelNumber;
			// Each of the parent's Wheel1 to Wheel4 takes position and scale from the model's
			// matching wheel before that wheel is destroyed.
			transform.parent.FindChild("Wheel"+i).position= target.transform.FindChild("Wheel"+i).position;

			transform.parent.FindChild("Wheel"+i).localScale=target.transform.FindChild("Wheel"+i).localScale;
			// The model's own wheel goes away; the new clone is placed under the first child of
			// the parent's wheel object.
			Destroy(target.transform.FindChild("Wheel"+i).gameObject);
			wheel=Instantiate(wheel) as GameObject;
			wheel.SetActive(true);
			wheel.transform.parent=transform.parent.FindChild("Wheel"+i).GetChild(0);
			wheel.transform.localPosition=Vector3.zero;
			wheel.transform.localEulerAngles=new Vector3(270,0);
			wheel.transform.localScale = Vector3.one;

		}
		
		// Only the player's wheels get the saved wheel colour, and not during the intro.
		if(transform.parent.name=="__Car_Player" && S.introPoint!=1)
			wheel.renderer.sharedMaterial.color=Variables.wheelColors[(int)S.getCarProperty(S.car.wheelColor)];
		

		Transform child=transform.parent.FindChild("Umbra_masina");
		position=child.position;
		// The shadow is kept just above the ground at a fixed height of 0.03.
		position.y=0.03f;
		child.position=position;
		
		child=transform.parent.FindChild("Nos");
		position=child.localPosition;
		// The nitro offset starts at -5.82 and moves by half the gap between 4.6 and the body's
		// width; a width of 4.0 gives -5.52.
		position.x=-5.82f+(4.6f-target.transform.FindChild("car").renderer.bounds.size.x)*0.5f;
		child.localPosition=position;
		
		position=child.position;
		// Height is set in world space after x is set locally.
		position.y=0.92f;
		child.position=position;
		ChangeSticker();


	}

	public void BalanceOnStart()
	{
		// Rotates this object to z 1 over 0.5 seconds with ease-out. When done, iTween calls
		// BalanceComeback by name, which returns z to 0 over 1.7 seconds. faruri moves by +0.2 and
		// then -0.2 in x over matching times, so its net shift is zero.
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.5f);
		ht.Add("z", 1);
		ht.Add ("easetype", iTween.EaseType.easeOutCubic);
		ht.Add("oncomplete","BalanceComeback");
		iTween.RotateTo(gameObject, ht);
		
		ht = new Hashtable();
		ht.Add("time", 0.5f);
		ht.Add("x", 0.2f);
		ht.Add ("easetype", iTween.EaseType.easeOutCubic);
		iTween.MoveBy(faruri.gameObject, ht);
	}
	private void BalanceComeback()
	{
		Hashtable ht = new Hashtable();
		ht.Add("time", 1.7f);
		ht.Add("z", 0);
		ht.Add("easetype", iTween.EaseType.linear);
		
		iTween.RotateTo(gameObject, ht);
		
		ht = new Hashtable();
		ht.Add("time", 1.7f);
		ht.Add("x", -0.2f);
		ht.Add ("easetype", iTween.EaseType.linear);
		iTween.MoveBy(faruri.gameObject, ht);
	}

	private void ChangeSticker()
	{
		// Sticker 0 means no sticker.
		if(currentSticker==0)
			return;
		Material[] materials =transform.GetChild(0).GetChild(0).GetChild(0).renderer.materials;
		// With fewer than four slots, the array is rebuilt from the first two materials plus this
		// car's left and right sticker materials.
		if(materials.Length<4)
		{
			Material left=Resources.Load<Material>("Stickers/Sticker_Masina_"+currentCar+"L"); 
			Material right=Resources.Load<Material>("Stickers/Sticker_Masina_"+currentCar+"R");
			materials =new Material[4] { materials[0], materials[1], left, right};
		}
		// Both sides load the same texture, named from Variables.currentSticker() plus
		// currentSticker.
		materials[2].mainTexture=Resources.Load<Texture>("Stickers/"+(Variables.currentSticker()+currentSticker));
		materials[3].mainTexture=Resources.Load<Texture>("Stickers/"+(Variables.currentSticker()+currentSticker));
		
		// renderer.materials hands back a copy, so assigning the array back is what applies the
		// changed slots.
		transform.GetChild(0).GetChild(0).GetChild(0).renderer.materials=materials;
		
	}
}
