/*
 * Sizes the GUI texture to a centred square 1.1 screen widths across.
 */
using UnityEngine;

public class GuiTextureStretchOnScreen : MonoBehaviour
{
	void Awake()
	{
		float w = Screen.width * 1.1f;
		float h = Screen.width * 1.1f;

		guiTexture.pixelInset = new Rect(-w * 0.5f, -h * 0.5f, w, h);
	}
}
