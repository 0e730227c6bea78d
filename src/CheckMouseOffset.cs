/*
 * Projects four anchors through this camera into a screen rectangle and gives it to the assigned
 * DealerCameraMove or GarajCameraMove. The first run waits 0.2 seconds.
 */
using UnityEngine;

public class CheckMouseOffset : MonoBehaviour {
	public DealerCameraMove dealer;
	public GarajCameraMove garaj;

	public Transform upAnchor;
	public Transform downAnchor;
	public Transform leftAnchor;
	public Transform rightAnchor;

	void Start(){
		Invoke("WaitAndSet",0.2f);
	}

	void WaitAndSet(){
		SetRect();
	}

	public void SetRect(){
		
		float leftX = camera.WorldToScreenPoint(	leftAnchor.position).x;
		float upY = camera.WorldToScreenPoint(		upAnchor.position).y;
		float rightX = camera.WorldToScreenPoint(	rightAnchor.position).x;
		float downY = camera.WorldToScreenPoint(	downAnchor.position).y;
		
		Rect pannable;
		
		pannable = new Rect();
		pannable.x = leftX;
		// y is Screen.height minus the top anchor's screen y, and height is top minus bottom.
		pannable.y = Screen.height - upY;
		pannable.width = rightX - leftX;
		pannable.height = upY - downY;
		
		if(dealer)
			dealer.pannableRectangle = pannable;
		if(garaj)
			garaj.pannableRectangle = pannable;
		

	
		
	}
}
