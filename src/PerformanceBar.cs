/*
 * Sizes two bars from car performance. The green bar shows the current power of S's car and the
 * yellow bar a previewed value. Both widths map linearly from performance 1 to 10.546 onto 27 to
 * 406 pixels. The values are also kept in the statics, scaled by 100.
 */
using UnityEngine;

public class PerformanceBar : MonoBehaviour 
{
	public static int _currentPerformance = 0;
	public static int _potentialPerformance;

	// const floats
	private const float barsMinWidth = 27f;
	private const float barsMaxWidth = 406f;
	/// <summary>
	/// Equals barsMaxWidth minus barsMinWidth.
	/// </summary>
	private const float barsVariableInterval = 379f;
	private const float minPerf = 1f;
	private const float maxPerf = 10.546f;
	
	// widgets for the 2 bars
	public UIWidget greenT;
	public UIWidget yellowT;
	
	// the text in the bar
	public UILabel label;
	
	int width;
	
	void Start () 
	{
		UpdateBars();	
	}
	
	public void UpdateBars(float potentialPerformance = 0)
	{
		float targetPerformance = (float)S.getCarProperty(S.car.power); // target width
		
		_currentPerformance = (int)(targetPerformance * 100f);
		
		_potentialPerformance = (int)(potentialPerformance * 100f);
		
		label.text = _currentPerformance.ToString();		
		
		// A lower preview shrinks the green bar to it; zero means there is no preview.
		if (potentialPerformance < targetPerformance && potentialPerformance != 0)
			targetPerformance = potentialPerformance;
		
		float t = Mathf.InverseLerp(minPerf, maxPerf, targetPerformance);
		
		// calculate the tween duration
		float diff = barsMinWidth + t * barsVariableInterval - greenT.width;
		// Duration grows with distance: a full 379 px change gives 379/406 ≈ 0.93 plus 0.2, about
		// 1.13 s, and both bars share it.
		diff = Mathf.Abs(diff);
		float dur = diff / barsMaxWidth;
		dur = dur + 0.2f;
		
		TweenWidth.Begin(greenT, dur, (int)(barsMinWidth + t * barsVariableInterval));
		

		
		
		// potential
		t = Mathf.InverseLerp(minPerf, maxPerf, potentialPerformance); 
		TweenWidth.Begin(yellowT, dur, (int)(barsMinWidth + t * barsVariableInterval));
	}
}
