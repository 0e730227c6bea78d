using UnityEngine;
using System.Collections;

public class CarBuildInGame : MonoBehaviour {
	public GameObject faruri;
	private int currentCar;
	private int currentSticker;

void Start(){
			
		
		int wheelColor=2;
		int eleron=0;
		int vent=0;
		int shark=0;
		
		if(transform.parent.name=="__Car_Bot")
		{
			currentCar=(int)Variables.GetLevelDetails(Variables.level.car);
		
			byte[] wheel=(byte[])S.getCarProperty(S.car.jante);
			// The bot uses the player's wheel choice minus one; zero or below falls back to wheel
			// 2.
			wheelColor=wheel[0]-1;
		
			if(wheelColor<=0)
				wheelColor=2;
		
		}else if(transform.parent.name=="__Car_Player")
		{
			currentCar=S.selectedCar+1;
			
			byte[] wheel=(byte[])S.getCarProperty(S.car.jante);
			wheelColor=wheel[0];
			
			wheel=(byte[])S.getCarProperty(S.car.spoiler);
			eleron=wheel[0];

			wheel=(byte[])S.getCarProperty(S.car.vent);
			vent=wheel[0];
			
			wheel=(byte[])S.getCarProperty(S.car.shark);
			shark=wheel[0];
			
			wheel=(byte[])S.getCarProperty(S.car.sticker);
			currentSticker=wheel[0];
			
		}
		
		string carR = "Masini/Masina_"+currentCar;
		// Car numbers above 35 load the prefab two numbers lower, so 36 loads Masina_34.
		if (currentCar > 35)
						carR = "Masini/Masina_" + (currentCar-2);
		GameObject target=Instantiate(Resources.Load<GameObject>(carR)) as GameObject;
		
		target.SetActive(true);
		
		target.transform.parent=transform.GetChild(0);
		target.transform.localPosition=new Vector3(0,0);
		
		// When introPoint is 1 the shader and colour changes are skipped and the prefab keeps its
		// own materials.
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
			int k;
			
			// If the bot drives the same car as the player, it takes the player's stored colour
			// minus one, and 0 becomes 1 so its colour differs from the default.
			if(currentCar==S.selectedCar+1)
			{
				k=(int)S.getCarProperty(S.car.carColor);
				k--;
				
				if(k==-1)
					k=1;
			}else
			{
				// Other bots cycle through five colours by level number.
				k=S.currentLevel%5;
			}


			if(S.introPoint!=1)
			{
			target.transform.GetChild(0).renderer.materials[0].color=Variables.getCarColor (false,k);
				Debug.Log(name+k);
			}
		}
		else if(S.introPoint!=1)
			target.transform.GetChild(0).renderer.materials[0].color=Variables.getCarColor(false);
		
		
		
		Vector3 uti=target.transform.eulerAngles;
		uti.y=0;
		
		target.transform.eulerAngles=uti;
		
		BoxCollider myBox=target.transform.FindChild("car").GetComponent<BoxCollider>();
		Vector3 x=myBox.center;
		x.x+=0;
		myBox.center=x;
		// The collider is shrunk to 70% of its size; its centre is left unchanged.
		myBox.size*=0.7f;
	
		Transform uti1=target.transform.FindChild("Eleron");
		if(uti1 && eleron!=0)
		{
			GameObject spoilerPart=Instantiate(Resources.Load<GameObject>("CarParts/Eleron/Eleron"+eleron)) as GameObject;
			if(!S.qualityHigh)
			{
				spoilerPart.renderer.materials[0].shader = Shader.Find("Mobile/Diffuse");
				Debug.Log(spoilerPart.renderer.materials[0].shader);
			}
			spoilerPart.SetActive(true);
			spoilerPart.transform.parent=uti1;
			spoilerPart.transform.localPosition=new Vector3(0,0);
			spoilerPart.transform.localEulerAngles=new Vector3(270,0);
			
		}
		Transform uti3=target.transform.FindChild("Ventilatie");
		if(uti3 && vent!=0)
		{
			GameObject uti4=Instantiate(Resources.Load<GameObject>("CarParts/Vent/vent"+vent)) as GameObject;
			
			if(!S.qualityHigh)
			{
				uti4.renderer.materials[0].shader = Shader.Find("Mobile/Diffuse");
				Debug.Log(uti4.renderer.materials[0].shader);
			}
			
			uti4.SetActive(true);
			uti4.transform.parent=uti3;
			uti4.transform.localPosition=Vector3.zero;
			uti4.transform.localEulerAngles=new Vector3(270,0,0);
			uti4.transform.localScale = Vector3.one;
		
		}
		Transform uti5=target.transform.FindChild("Shark_Wing");
		if(uti5 && shark!=0)
		{
			GameObject uti6=Instantiate(Resources.Load<GameObject>("CarParts/Shark/shark_wing"+shark)) as GameObject;
			if(!S.qualityHigh)
			{
				uti6.renderer.materials[0].shader = Shader.Find("Mobile/Diffuse");
				Debug.Log(uti6.renderer.materials[0].shader);
			}
			uti6.SetActive(true);
			uti6.transform.parent=uti5;
			uti6.transform.localPosition=new Vector3(0,0);
			uti6.transform.localEulerAngles=new Vector3(270,0);
			uti6.transform.localScale = Vector3.one;
			
		}
		
		Vector3 uti2=transform.position;
		
		// Ride height is 0.265 times the wheel scale, lifted by the wheel's local offset, so the
		// wheels sit on the floor.
		float dist=0.265f* target.transform.FindChild("Wheel1").localScale.y;  // distanta fata de podea

			uti2.y=dist-target.	transform.FindChild("Wheel1").localPosition.y;
		
		transform.position=uti2;
		
		GameObject obj=Resources.Load<GameObject>("Roti/roata_"+wheelColor);
		
		
		if(!S.qualityHigh)
		{
			obj.renderer.sharedMaterials[0].shader = Shader.Find("Diffuse");
		}
		
		// The same prefab is cloned each pass, and obj then points at the last clone, so the wheel
		// colour below is set on that clone's shared material.
		for(int i=1;i<=4;i++)
		{
			obj.name="roata_"+wheelColor;
			transform.parent.FindChild("Wheel"+i).position= target.transform.FindChild("Wheel"+i).position;

			transform.parent.FindChild("Wheel"+i).localScale=target.transform.FindChild("Wheel"+i).localScale;
			// The model's own wheels are removed after their position and scale are copied to the
			// parent's spinning wheel holders.
			Destroy(target.transform.FindChild("Wheel"+i).gameObject);
			obj=Instantiate(obj) as GameObject;
			obj.SetActive(true);
			obj.transform.parent=transform.parent.FindChild("Wheel"+i).GetChild(0);
			obj.transform.localPosition=Vector3.zero;
			obj.transform.localEulerAngles=new Vector3(270,0);
			obj.transform.localScale = Vector3.one;

		}
		
		if(transform.parent.name=="__Car_Player" && S.introPoint!=1)
			obj.renderer.sharedMaterial.color=Variables.wheelColors[(int)S.getCarProperty(S.car.wheelColor)];
		

		Transform sadow=transform.parent.FindChild("Umbra_masina");
		uti2=sadow.position;
		uti2.y=0.03f;
		sadow.position=uti2;
		
		sadow=transform.parent.FindChild("Nos");
		uti2=sadow.localPosition;
		// The nitro flame is shifted by half the gap between 4.6 and the body width, so with a
		// width of 4.0 it sits at -5.52.
		uti2.x=-5.82f+(4.6f-target.transform.FindChild("car").renderer.bounds.size.x)*0.5f;
		sadow.localPosition=uti2;
		
		sadow=transform.parent.FindChild("Nos");
		uti2=sadow.position;
		uti2.y=0.92f;
		sadow.position=uti2;
		ChangeSticker();


	}

	public void BalanceOnStart()
	{
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.5f);
		ht.Add("z", 1);
		ht.Add ("easetype", iTween.EaseType.easeOutCubic);
		// Called on this gameObject when the tilt finishes, springing the body back over 1.7
		// seconds.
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
		if(currentSticker==0)
			return;
		Material[] materials =transform.GetChild(0).GetChild(0).GetChild(0).renderer.materials;
		// A body with fewer than four materials gets the left and right sticker materials added as
		// slots 2 and 3.
		if(materials.Length<4)
		{
			Material right=Resources.Load<Material>("Stickers/Sticker_Masina_"+currentCar+"L"); 
			Material left=Resources.Load<Material>("Stickers/Sticker_Masina_"+currentCar+"R");
			materials =new Material[4] { materials[0], materials[1], right, left};
		}
		// The texture index is the sticker base plus the chosen sticker number.
		materials[2].mainTexture=Resources.Load<Texture>("Stickers/"+(Variables.currentSticker()+currentSticker));
		materials[3].mainTexture=Resources.Load<Texture>("Stickers/"+(Variables.currentSticker()+currentSticker));
		
		transform.GetChild(0).GetChild(0).GetChild(0).renderer.materials=materials;
		
	}
}
