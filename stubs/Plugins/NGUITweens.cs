// Stand-in for NGUI's tweens (UITweener, TweenAlpha/Width/Height/Position/Volume) and SpringPanel: written by us from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;

	protected abstract void Apply(float f);

	// Enabling a finished tween plays it again from the start.
	protected void OnEnable()
	{
		if (factor >= 1f) factor = 0f;
	}

	protected void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		// Progress is linear and starts at once; NGUI's UITweener also waits out its delay and
		// shapes the factor with its animation curve, neither of which this stub has.
		factor = duration > 0f ? Mathf.Clamp01(factor + dt / duration) : 1f;
		Apply(factor);
		if (factor < 1f) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.factor = 0f;
		tw.enabled = true;
		return tw;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			UIPanel p = GetComponent<UIPanel>();
			if (w != null) w.alpha = value;
			else if (p != null) p.alpha = value;
		}
	}

	protected override void Apply(float f) { value = f >= 1f ? to : Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tw = Prepare<TweenAlpha>(go, duration);
		tw.from = tw.value;
		tw.to = alpha;
		return tw;
	}
}

public class TweenWidth : UITweener
{
	public int from = 100, to = 100;

	protected override void Apply(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.width = Mathf.RoundToInt(Mathf.Lerp(from, to, f));
	}

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth tw = Prepare<TweenWidth>(widget.gameObject, duration);
		tw.from = widget.width;
		tw.to = width;
		return tw;
	}
}

public class TweenHeight : UITweener
{
	public int from = 100, to = 100;

	protected override void Apply(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.height = Mathf.RoundToInt(Mathf.Lerp(from, to, f));
	}

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight tw = Prepare<TweenHeight>(widget.gameObject, duration);
		tw.from = widget.height;
		tw.to = height;
		return tw;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Apply(float f) { transform.localPosition = f >= 1f ? to : Vector3.Lerp(from, to, f); }
}

public class TweenVolume : UITweener
{
	public float from = 1f, to = 1f;

	protected override void Apply(float f)
	{
		AudioSource src = GetComponent<AudioSource>();
		if (src != null) src.volume = f >= 1f ? to : Mathf.Lerp(from, to, f);
	}

	public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
	{
		TweenVolume tw = Prepare<TweenVolume>(go, duration);
		AudioSource src = go.GetComponent<AudioSource>();
		tw.from = src != null ? src.volume : 1f;
		tw.to = targetVolume;
		return tw;
	}
}

// Springs its object's local position to a target, faster for a higher strength.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	protected void Update()
	{
		// Only the local position moves here; NGUI's SpringPanel also shifts the UIPanel's clip
		// offset by the same amount, so clipped content does not scroll in this stub.
		float t = 1f - (float)Math.Exp(-strength * Time.unscaledDeltaTime);
		Vector3 p = Vector3.Lerp(transform.localPosition, target, t);
		bool done = Vector3.Distance(p, target) < 0.01f;
		transform.localPosition = done ? target : p;
		if (!done) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
