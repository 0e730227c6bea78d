/*
 * Passes the number after the name's first three characters to CarSelect.
 */
using UnityEngine;

public class ClickedCar : MonoBehaviour {
	public void OnClick(){
		transform.parent.GetComponent<CarSelect>().CarSelected(int.Parse( name.Substring(3) ) , transform.localPosition);

	}
}
