/*
 * In Start, moves this object to S.heightHalf or S.widthHalf for each set flag; down overrides up
 * and left overrides right.
 */
using UnityEngine;

public class HudAlligner : MonoBehaviour
{
	public bool up;
	public bool down;
	public bool left;
	public bool right;

	void Start()
	{
		Vector3 v = transform.localPosition;
		if (up)
		{
			v.y = S.heightHalf;
		}
		if (down)
		{
			v.y = -S.heightHalf;
		}
		if (right)
		{
			v.x = S.widthHalf;
		}
		if (left)
		{
			v.x = -S.widthHalf;
		}

		transform.localPosition = v;
	}
}
