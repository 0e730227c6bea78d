/*
 * After a 0.2-second delay, copies this object's local position into S's pixel size and into
 * mirrored left and right drag bounds for UIDragObject.
 */
using UnityEngine;
using System.Collections;

public class Anchor : MonoBehaviour 
{
	void Start () 
	{
		StartCoroutine(DelayedStart());
	}
	
	IEnumerator DelayedStart()
	{
		yield return new WaitForSeconds(0.2f);
		S.widthInPixels=transform.localPosition.x;
		S.heightInPixels=transform.localPosition.y;
		UIDragObject.leftBound=transform.localPosition.x-786;
		UIDragObject.rightBound=786-transform.localPosition.x;
	}
}
