/*
 * Places nos at -S.widthHalf and gearUp and acceleratie at S.widthHalf, each inset by a local y;
 * both right-side objects use acceleratie's y.
 */
using UnityEngine;

public class NosAndPedalAligner : MonoBehaviour
{
	public Transform nos;
	public Transform gearUp;
	public Transform acceleratie;

	void Start()
	{
		nos.localPosition = new Vector3(-S.widthHalf + nos.localPosition.y, nos.localPosition.y, nos.localPosition.z);
		gearUp.localPosition = new Vector3(S.widthHalf - acceleratie.localPosition.y, gearUp.localPosition.y, gearUp.localPosition.z);
		acceleratie.localPosition = new Vector3(S.widthHalf - acceleratie.localPosition.y, acceleratie.localPosition.y, acceleratie.localPosition.z);
	}



}
