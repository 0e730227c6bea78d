// Stand-in for iTween (hashtable tweens of position, rotation, scale, alpha and values): written by us from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo, easeOutBack, easeInBack, easeOutCubic, easeOutElastic, easeOutSine }
	public enum LoopType { none, loop, pingPong }

	string type, method; // "move"+"to", "scale"+"to", "punch"+"rotation"...
	Hashtable args;
	float delay, time, elapsed;
	EaseType ease = EaseType.easeOutExpo; // iTween's default
	LoopType loop;
	bool isLocal, running, stopped, backwards;
	Vector3 start, end;
	float fromValue, toValue;
	readonly List<Material> fadeMaterials = new List<Material>();
	readonly List<float> fadeAlphas = new List<float>();

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, "punch", "rotation"); }
	public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, "fade", "from"); }
	public static void ValueTo(GameObject target, Hashtable args)
	{
		// Like iTween, a value tween runs only between two values of the same type.
		if (args["from"]?.GetType() != args["to"]?.GetType()) { Debug.LogError("iTween ValueTo: 'from' and 'to' differ in type"); return; }
		Launch(target, args, "value", "to");
	}

	public static void MoveBy(GameObject target, Vector3 amount, float time)
	{
		MoveBy(target, new Hashtable { { "amount", amount }, { "time", time } });
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, new Hashtable { { "scale", scale }, { "time", time } });
	}

	public static void Stop(GameObject target) { Stop(target, ""); }

	// Stops the tweens whose kind starts with type ("move", "sca", "rotateto"...), in any case.
	public static void Stop(GameObject target, string type)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>())
			if ((t.type + t.method).StartsWith(type, StringComparison.OrdinalIgnoreCase)) t.Kill();
	}

	static void Launch(GameObject target, Hashtable source, string type, string method)
	{
		if (target == null) return;
		Hashtable a = new Hashtable(); // a copy: callers change and reuse their tables
		foreach (DictionaryEntry e in source) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		target.AddComponent<iTween>().Setup(type, method, a);
	}

	void Setup(string type, string method, Hashtable a)
	{
		this.type = type;
		this.method = method;
		args = a;
		delay = Number("delay", 0f);
		time = Number("time", 1f);
		isLocal = type == "punch" || (a["islocal"] is bool b && b);
		object e = a["easetype"];
		if (e is EaseType et) ease = et;
		else if (e is string s && Enum.TryParse(s, true, out EaseType named)) ease = named;
		if (a["looptype"] is LoopType lt) loop = lt;
		if (method != "from") return;
		// A "from" tween jumps to the given value now and runs back to the current one.
		if (type == "fade")
		{
			fromValue = Number("alpha", 0f);
			CollectMaterials(transform);
			for (int i = 0; i < fadeMaterials.Count; i++) SetAlpha(fadeMaterials[i], fromValue);
			return;
		}
		end = Get();
		start = Target(end, "position");
		Set(start);
	}

	void CollectMaterials(Transform t)
	{
		Renderer r = t.GetComponent<Renderer>();
		if (r != null && r.material != null)
		{
			fadeMaterials.Add(r.material);
			fadeAlphas.Add(r.material.color.a);
		}
		for (int i = 0; i < t.childCount; i++) CollectMaterials(t.GetChild(i));
	}

	static void SetAlpha(Material m, float alpha)
	{
		Color c = m.color;
		c.a = alpha;
		m.color = c;
	}

	void Kill()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped) return;
		if (!running)
		{
			// Delay and progress always use scaled Time.deltaTime here; an 'ignoretimescale'
			// argument, which iTween honours, is never read.
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(backwards ? 1f - t : t);
		if (t < 1f) return;
		elapsed = 0f;
		if (loop == LoopType.loop) return;
		if (loop == LoopType.pingPong) { backwards = !backwards; return; }
		Kill();
		Send(args["oncompletetarget"], args["oncomplete"] as string, args["oncompleteparams"]);
	}

	// Runs when the delay is over: reads the start values and ends the same kind of tween already running here.
	void Begin()
	{
		// No 'onstart' message is sent here, and 'onupdate' goes out only for value tweens, while
		// iTween sends both for every kind of tween.
		running = true;
		if (type != "value")
			foreach (iTween other in GetComponents<iTween>())
				if (other != this && other.running && !other.stopped && other.type == type) other.Kill();
		if (type == "value")
		{
			// Only numeric from and to values are read here, through Convert.ToSingle; iTween's
			// ValueTo also tweens Vector2, Vector3, Color and Rect values.
			fromValue = Number("from", 0f);
			toValue = Number("to", 0f);
		}
		else if (method == "to")
		{
			start = Get();
			end = Target(start, type == "move" ? "position" : type == "rotate" ? "rotation" : "scale");
			if (type == "rotate") end = new Vector3(Turn(start.x, end.x), Turn(start.y, end.y), Turn(start.z, end.z));
		}
		else if (method == "by")
		{
			start = Get();
			Vector3 amount = Target(Vector3.zero, "amount");
			if (type == "rotate") end = start + amount * 360f; // RotateBy counts whole turns
			else end = start + (isLocal ? amount : transform.rotation * amount); // along the object's own axes
		}
		else if (type == "punch")
		{
			start = Get();
			end = Target(Vector3.zero, "amount");
		}
		if (args.Contains("speed") && type != "value" && type != "fade")
			time = Vector3.Distance(start, end) / Number("speed", 1f);
	}

	void Apply(float p)
	{
		if (type == "punch")
		{
			// A shake that dies away to nothing at the end.
			float shake = p >= 1f ? 0f : Mathf.Pow(2f, -10f * p) * Mathf.Sin(p * 2f * Mathf.PI / 0.3f);
			Set(start + end * shake);
			return;
		}
		// At the end the exact target, not start + (end - start).
		bool last = p >= 1f;
		float e = Ease(ease, p);
		if (type == "value")
			Send(args["onupdatetarget"], args["onupdate"] as string, last ? toValue : fromValue + (toValue - fromValue) * e);
		else if (type == "fade")
			for (int i = 0; i < fadeMaterials.Count; i++) SetAlpha(fadeMaterials[i], last ? fadeAlphas[i] : fromValue + (fadeAlphas[i] - fromValue) * e);
		else
			Set(last ? end : start + (end - start) * e);
	}

	void Send(object target, string message, object value)
	{
		if (message == null) return;
		GameObject to = target as GameObject;
		if ((object)to == null) to = gameObject;
		if (to == null) return;
		if (value != null) to.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		else to.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	Vector3 Get()
	{
		Transform t = transform;
		if (type == "move") return isLocal ? t.localPosition : t.position;
		if (type == "scale") return t.localScale;
		return isLocal ? t.localEulerAngles : t.eulerAngles;
	}

	void Set(Vector3 v)
	{
		Transform t = transform;
		if (type == "move") { if (isLocal) t.localPosition = v; else t.position = v; }
		else if (type == "scale") t.localScale = v;
		else if (isLocal) t.localEulerAngles = v;
		else t.eulerAngles = v;
	}

	// The value under key (a Vector3 or a Transform), else current, with the x/y/z keys on top.
	Vector3 Target(Vector3 current, string key)
	{
		Vector3 v = current;
		object o = args[key];
		if (o is Vector3 vec) v = vec;
		else if (o is Transform tr)
			v = type == "move" ? (isLocal ? tr.localPosition : tr.position)
				: type == "scale" ? tr.localScale : (isLocal ? tr.localEulerAngles : tr.eulerAngles);
		if (args.Contains("x")) v.x = Number("x", 0f);
		if (args.Contains("y")) v.y = Number("y", 0f);
		if (args.Contains("z")) v.z = Number("z", 0f);
		return v;
	}

	float Number(string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key], CultureInfo.InvariantCulture) : fallback;
	}

	// The angle equal to to that is nearest to from.
	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		else if (d < -180f) d += 360f;
		return from + d;
	}

	static float Ease(EaseType type, float t)
	{
		const float back = 1.70158f;
		switch (type)
		{
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((back + 1f) * t + back) + 1f;
			case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
			case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
			default: return t;
		}
	}
}
