// Stand-in for NGUI (widgets, panels, buttons, popup list, scroll view, event delegates): written by us from the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot;

	readonly Callback callback;
	readonly MonoBehaviour target;
	readonly string methodName;

	public EventDelegate(Callback call) { callback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d.callback != null && d.callback.Equals(callback)) return d;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in new List<EventDelegate>(list))
		{
			if (d.oneShot) list.Remove(d);
			d.Run();
		}
	}

	void Run()
	{
		if (callback != null)
		{
			UnityEngine.Object owner = callback.Target as UnityEngine.Object;
			if ((object)owner != null && owner == null) return; // its object was destroyed
			callback();
			return;
		}
		if (target == null || methodName == null) return;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null) continue;
			try { m.Invoke(target, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return;
		}
		Debug.Log("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
	}
}

public class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIWidget : UIRect
{
	public Color color { get; set; } = Color.white;
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D { get; set; }
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UIPanel : UIRect
{
	public float alpha { get; set; } = 1f;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool on = true;

	/// <summary>
	/// In this stub, isEnabled reads a private flag that the setter changes, whereas NGUI derives
	/// it from the button's collider and toggles that collider when set.
	/// </summary>
	public bool isEnabled
	{
		get { return enabled && on; }
		set { on = value; }
	}

	// The player taps an object by sending it "OnClick".
	void OnClick()
	{
		// A disabled button ignores OnClick here, so its onClick delegates never run.
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string current;
	bool open;

	public bool isOpen { get { return open; } }

	public string value
	{
		get { return current; }
		set
		{
			if (current == value) return;
			current = value;
			if (value != null) EventDelegate.Execute(onChange);
		}
	}

	// A tap opens the list, a second tap closes it.
	void OnClick() { open = !open; }

	// The player picks an item of the open list.
	public void Select(string item)
	{
		if (!items.Contains(item)) return;
		open = false;
		value = item;
	}
}

public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public Vector3 currentMomentum { get; set; }
}

public class UIDragObject : MonoBehaviour
{
	public static float leftBound, rightBound;
}
