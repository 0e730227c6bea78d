using UnityEngine;
using System.Collections;

public class HUDFPS : MonoBehaviour
{
	public static string debuglog = "\n ";
	public float updateInterval = 0.5f;
	public static System.Collections.ArrayList traces = new System.Collections.ArrayList(10);

	public Rect displayRectTraces = new Rect(0, 80, 790, 700);
	private Rect displayRect = new Rect(0, 0, 100, 80);
	public static string displayFPS;

	private float accum = 0;  // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private GUIStyle fpsStyle = new GUIStyle();

	void Start()
	{
		fpsStyle.fontSize = 30;
		fpsStyle.normal.textColor = Color.red;
	}


	void Update()
	{

		timeleft -= Time.deltaTime;
		// This sums the instant FPS per frame, scaled by timeScale, so slow motion lowers the
		// reading.
		accum += Time.timeScale / Time.deltaTime;
		++frames;



		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0)
		{
			// The "#" format rounds to a whole number and shows nothing for zero.
			displayFPS = (accum / frames).ToString("#"); //change if you need more fractional digits or more zeros before .
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}

	}

	public static void Log(object stringToAppend)
	{
		// New entries go at the top, and the log never shrinks.
		debuglog = debuglog.Insert(0, stringToAppend + "\n");
	}

	void OnGUI()
	{
		GUI.Box(displayRect, displayFPS, fpsStyle);
		GUI.Label(displayRectTraces, debuglog, fpsStyle);
	}
}
