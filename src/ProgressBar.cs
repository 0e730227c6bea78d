/*
 * Tweens a bar's width over one second to show where a value lies in a range, never narrower than
 * 20 units.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
	float barVariableInterval;
	float barMinWidth = 20;
	
	void Awake()
	{
		barVariableInterval = transform.GetChild(0).GetComponent<UIWidget>().width - barMinWidth;
	}
	
	public void TweenTo(float current, float topInterval, float bottomInterval = 0)
	{
		// InverseLerp clamps to 0..1. With a child width of 220, a value halfway gives 20 + 0.5 ×
		// 200 = 120.
		float percent = Mathf.InverseLerp(bottomInterval, topInterval, current);
		TweenWidth.Begin(GetComponent<UIWidget>(), 1, (int)(barMinWidth + (percent * barVariableInterval)));
	}
}
