/*
 * Builds the displayed car model for the dealer or garage. ChangeCar swaps in a prefab chosen by
 * S.selectedCar, sets its shaders and colors, then calls ChangeWheels to place rims and align the
 * wheel containers with the model's Wheel1 to Wheel4 markers. On the "_Car" object it sets the
 * rig's height from the first wheel container plus distanceFromGround. In the dealer it also
 * mirrors that height onto a "_Reflection" sibling. In the garage it reparents the spoiler, vent
 * and shark transforms under the new model and applies saved choices through the Change methods.
 * Those methods all read newCar, so ChangeCar must run first.
 */
using UnityEngine;

public class CarBuild : MonoBehaviour {
	/// <summary>
	/// One flag per accessory holder found on the current model, in the order shark, vents,
	/// spoilers. It is rebuilt on every garage ChangeCar.
	/// </summary>
	public static bool[] shaVenSpo;
	public float distanceFromGround;

	public Transform bodyIn;
	public Transform[] wheelContainers;
	public Transform spoilers;
	public Transform vents;
	public Transform shark;

	/// <summary>
	/// The model created by the latest ChangeCar. Every Change method reads it.
	/// </summary>
	Transform newCar;

	public void ChangeCar(){
		// Destroy is deferred to the end of the frame, so the old model still exists as child 0
		// while the new one is added. Without this the models would stack.
		if(bodyIn.childCount > 0){
			Destroy(bodyIn.GetChild(0).gameObject);
		}

		// selectedCar is zero-based, so index 0 loads Masina_1.
		GameObject temp = Instantiate(Resources.Load<GameObject>("Masini/Masina_"+(S.selectedCar+1))) as GameObject;
		// Reading renderer.materials gives this renderer its own material instances, so the shader
		// changes stay on this model. Slots 0 and 1 must exist.
		Material[] materials = temp.transform.GetChild(0).renderer.materials;
			if(S.qualityHigh){
				materials[0].shader = Shader.Find ("Reflective/Diffuse Transperant");
				materials[1].shader = Shader.Find("Reflective/Diffuse");
			}else{
				materials[0].shader = Shader.Find ("Transparent/Diffuse");
				materials[1].shader = Shader.Find("Mobile/Diffuse");
			}		newCar = temp.transform;
		// Named to the same pattern as the prefab path; Dealer compares a child name against this
		// pattern.
		newCar.name = "Masina_"+(S.selectedCar+1);
		newCar.GetChild(0).renderer.sharedMaterials[0].color = Variables.getCarColor(S.currentScreen == S.screens.Dealer); 

		newCar.parent = bodyIn;
		newCar.localPosition = Vector3.zero;
		newCar.localScale = Vector3.one;

		if(S.currentScreen == S.screens.Dealer){
			// Because this is sharedMaterial, the brake color reaches every renderer using that
			// material, not only Wheel1.
			transform.FindChild("Wheel1").GetChild(1).GetChild(0).renderer.sharedMaterial.color = Variables.brakeColors[0];
			newCar.localEulerAngles = Vector3.zero;
		}
		else{
			newCar.localEulerAngles = new Vector3(0,90);
			transform.FindChild("Wheel1").GetChild(1).GetChild(0).renderer.sharedMaterial.color = 
				Variables.brakeColors[(int)S.getCarProperty(S.car.brakeColor)];
		}

		// ChangeWheels must run before the height code below, which reads the wheel containers it
		// positions.
		ChangeWheels();

		if(name == "_Car"){
			Vector3 newPos = transform.localPosition;
			float dist = 0.265f * wheelContainers[0].localScale.y;
			// Example: container scale y 1, container local y 0.1 and distanceFromGround 0 give
			// 0.265 - 0.1 = 0.165.
			newPos.y = dist - wheelContainers[0].localPosition.y + distanceFromGround;
			transform.localPosition = newPos;

			if(S.currentScreen == S.screens.Dealer){
				// Uses world positions after the first adjustment, so the rear container is
				// measured against the already moved rig.
				float rearWheelHeight = wheelContainers[3].position.y - transform.position.y;
				float yScale = wheelContainers[3].localScale.y;
				newPos = transform.localPosition;
				newPos.y = -(rearWheelHeight - 2.1f * yScale) + distanceFromGround;
				transform.localPosition = newPos;
				newPos = transform.localPosition;
				// The reflection gets the negated height, mirroring the car.
				newPos.y = -newPos.y;
				transform.parent.FindChild("_Reflection").localPosition = newPos;
			}
		}
		
		if(S.currentScreen == S.screens.Garage){
			Vector3 newPos = transform.FindChild("Umbra_masina").position;
			newPos.y = 0.6465074f;
			transform.FindChild("Umbra_masina").position = newPos;
			// If the model lacks a holder, FindChild returns null and the part moves to the scene
			// root; shaVenSpo records which holders were found.
			spoilers.parent = newCar.FindChild("Eleron");
			spoilers.localPosition = Vector3.zero;
			spoilers.localEulerAngles = Vector3.zero;
			
			vents.parent = newCar.FindChild("Ventilatie");
			vents.localPosition = Vector3.zero;
			vents.localEulerAngles = Vector3.zero;
				
			shark.parent = newCar.FindChild("Shark_Wing");
			shark.localPosition = Vector3.zero;
			shark.localEulerAngles = Vector3.zero;			
			
			shaVenSpo = new bool[]{ shark.parent != null, vents.parent != null, spoilers.parent != null};

			// Passing -1 makes each method read the saved choice.
			ChangeShark(-1);
			ChangeSpoiler(-1);
			ChangeVent(-1);
			ChangeSticker(-1);
		}


	}

	/// <summary>
	/// -1 means the saved rim in the garage and the default rim elsewhere; only the first byte is
	/// used.
	/// </summary>
	public void ChangeWheels(int janteNoi = -1){
		if(janteNoi == -1){
			if(S.currentScreen == S.screens.Garage){
				byte[] saved = (byte[])S.getCarProperty(S.car.jante);
				janteNoi = saved[0];

			}else{
				byte[] defaults = (byte[])Variables.getDefaultProperty(S.car.jante);
				janteNoi = defaults[0];
			}
		}

		// Rims are named "roata_"+N, and Substring(6) strips that six-character prefix to recover
		// N. -1 means no rim yet.
		int currentWheel = -1;
		if(wheelContainers[0].GetChild(0).childCount > 1) //if there is already a rim
			currentWheel = int.Parse(wheelContainers[0].GetChild(0).GetChild(1).name.Substring(6));

		for(int i=0;i<4;i++){
			// If the rim is unchanged, only the container placement below is redone.
			if(janteNoi != currentWheel){ // if the wheel is changed
				if(wheelContainers[i].GetChild(0).childCount > 1){ 
					Destroy(wheelContainers[i].GetChild(0).GetChild(1).gameObject);// destroy the one that is already there, if any
				}
				
				GameObject rim = Instantiate(Resources.Load("Roti/roata_"+janteNoi)) as GameObject;
				rim.name = "roata_"+janteNoi;
				
				rim.transform.parent = wheelContainers[i].GetChild(0);
				rim.transform.localPosition = Vector3.zero;
				
				if(S.currentScreen == S.screens.Dealer){
					if(i < 2)
						rim.transform.localEulerAngles = new Vector3(270,0);
					else
						rim.transform.localEulerAngles = new Vector3(-90,0);
				}else{
					rim.transform.localEulerAngles = new Vector3(270,0);
				}
				
				rim.transform.localScale =  Vector3.one;
				
				if(S.currentScreen == S.screens.Dealer){						
					// The dealer shows palette entry 0, and the garage uses the saved wheel color
					// index.
					rim.renderer.sharedMaterial.color = Variables.wheelColors[0];
				}else{
					rim.renderer.sharedMaterial.color = Variables.wheelColors[(int)S.getCarProperty(S.car.wheelColor)];
				}
				
			}
			
			// Containers copy position and scale from the model's WheelN markers. A model without
			// them throws here.
			Transform wheel = newCar.FindChild("Wheel"+(i+1));
			wheelContainers[i].position = wheel.position;
			wheelContainers[i].localScale = wheel.localScale;
			
			// The garage always uses yaw 90. The dealer turns the first two containers to 113 and
			// the others to 90.
			if(S.currentScreen == S.screens.Garage){
				wheelContainers[i].localEulerAngles = new Vector3(0,90,0);
			}else if(i < 2){
				wheelContainers[i].localEulerAngles = new Vector3(0,113);
			}else{
				wheelContainers[i].localEulerAngles = new Vector3(0,90,0);
			}

			// Even indices tilt the brake to +45 on x, and odd indices tilt it to -45.
			int side = i % 2 == 0 ? 1 : -1;
			Vector3 brakeRot = wheelContainers[i].GetChild(1).localEulerAngles;
			brakeRot.x = 45 * side;
			wheelContainers[i].GetChild(1).localEulerAngles = brakeRot;
		}
		
	}


	/// <summary>
	/// Returns if the model has no Eleron. A value of 0 hides the holder. N of 1 or more shows it,
	/// deactivates every child of its first child and activates child N-1, so 2 shows the second.
	/// </summary>
	public void ChangeSpoiler(int currentSpoiler = -1){

		Transform spoiler = newCar.FindChild("Eleron");
		if(!spoiler) return;

		if(currentSpoiler == -1){
			byte[] saved = (byte[])S.getCarProperty(S.car.spoiler);
			currentSpoiler = saved[0];
		}
		
		if(currentSpoiler == 0){
			spoiler.gameObject.SetActive(false);
		}else{
			spoiler.gameObject.SetActive(true);
			
			spoiler = spoiler.GetChild(0);
			foreach(Transform child in spoiler){
				child.gameObject.SetActive(false);
			}
			spoiler.GetChild(currentSpoiler-1).gameObject.SetActive(true);
		}


	}

	/// <summary>
	/// Same scheme as ChangeSpoiler, applied to the Ventilatie holder.
	/// </summary>
	public void ChangeVent(int currentVent = -1){

		Transform vent = newCar.FindChild("Ventilatie");
		if(!vent) return;
		
		if(currentVent == -1){
			byte[] saved = (byte[])S.getCarProperty(S.car.vent);
			currentVent = saved[0];
		}
		
		if(currentVent == 0){
			vent.gameObject.SetActive(false);
		}else{
			vent.gameObject.SetActive(true);
			
			vent = vent.GetChild(0);
			foreach(Transform child in vent){
				child.gameObject.SetActive(false);
			}
			vent.GetChild(currentVent-1).gameObject.SetActive(true);
		}

	
	}

	/// <summary>
	/// Same scheme on Shark_Wing. The local shark hides the field, so the reparented field
	/// transform is untouched here.
	/// </summary>
	public void ChangeShark(int currentShark = -1){
		
		Transform shark = newCar.FindChild("Shark_Wing");
		if(!shark) return;

		if(currentShark == -1){
			byte[] saved = (byte[])S.getCarProperty(S.car.shark);
			currentShark = saved[0];
		}
		
		if(currentShark == 0){
			shark.gameObject.SetActive(false);
		}else{
			shark.gameObject.SetActive(true);
			
			shark = shark.GetChild(0);
			foreach(Transform child in shark){
				child.gameObject.SetActive(false);
			}
			shark.GetChild(currentShark-1).gameObject.SetActive(true);
		}
	
	}

	/// <summary>
	/// Slots 0 and 1 are the body. A value of 0 trims the array to those two. Otherwise the car's L
	/// and R sticker materials fill slots 2 and 3 if missing, and both get the same texture.
	/// </summary>
	public void ChangeSticker(int currentSticker = -1){
		if(currentSticker == -1){
			byte[] saved = (byte[])S.getCarProperty(S.car.sticker);
			currentSticker = saved[0];
		}

		Renderer rend = newCar.GetChild(0).renderer;
		Material[] materials = rend.sharedMaterials;
		
		if(currentSticker == 0){
			rend.sharedMaterials = new Material[]{ materials[0], materials[1]};
		}else{
			
			if(materials.Length < 4){
				Material mL = Resources.Load<Material>("Stickers/Sticker_Masina_"+(S.selectedCar+1)+"L");
				Material mR = Resources.Load<Material>("Stickers/Sticker_Masina_"+(S.selectedCar+1)+"R");

				materials = new Material[]{ materials[0], materials[1], mL, mR};
			}
			
			materials[2].mainTexture = Resources.Load<Texture>("Stickers/"+(Variables.currentSticker()+currentSticker));
			materials[3].mainTexture = Resources.Load<Texture>("Stickers/"+(Variables.currentSticker()+currentSticker));
			
			// The array must be assigned back; editing the returned array alone doesn't reach the
			// renderer.
			rend.sharedMaterials = materials;
		}
	
	}
}
