// Stand-in for GameAnalytics (GA.API.Design.NewEvent): written by us from the game's calls; it records each event.
using System;
using System.Collections.Generic;
using System.Globalization;

public class GA
{
	public static GA_API API = new GA_API();
}

public class GA_API
{
	public GA_Design Design = new GA_Design();
}

public class GA_Design
{
	public static readonly List<string> Events = new List<string>();
	public static event Action<string> Recorded;

	public void NewEvent(string eventName) { Record(eventName); }

	public void NewEvent(string eventName, float value)
	{
		Record(eventName + " " + value.ToString(CultureInfo.InvariantCulture));
	}

	static void Record(string text)
	{
		Events.Add(text);
		Recorded?.Invoke(text);
	}
}
