// Stand-in for Unity's Animation and Animator: clips with a length and events (a method name at a time)
// that play with scaled time and call their events by SendMessage. Curves are not evaluated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		public bool loop;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent e) { events.Add(e); }

		/// <summary>Sends the events whose time lies between from and to (either way round) to the object.</summary>
		internal void Fire(GameObject target, float from, float to, bool includeFrom)
		{
			foreach (AnimationEvent e in events.ToArray())
			{
				bool passed = to >= from ? (e.time > from || includeFrom && e.time == from) && e.time <= to : (e.time < from || includeFrom && e.time == from) && e.time >= to;
				if (passed) target.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1, time;
		public bool enabled;
		internal bool fresh;
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable, IAnimated
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		readonly List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip c, string name)
		{
			c.name = name;
			states.Add(new AnimationState { clip = c });
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in states) if (s != state) s.enabled = false;
			if (!state.enabled) state.fresh = true;
			state.enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }

		internal override void OnActivated() { if (playAutomatically && clip != null) Play(clip.name); }

		public void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time, to = from + dt * s.speed;
				bool ended = s.speed >= 0 ? to >= s.length : to <= 0;
				if (ended && !s.clip.loop) to = s.speed >= 0 ? s.length : 0;
				bool fresh = s.fresh;
				s.fresh = false;
				s.clip.Fire(gameObject, from, to, fresh);
				if (ended && s.clip.loop) to = Mathf.Repeat(to, s.length);
				s.time = to;
				if (ended && !s.clip.loop && s.enabled) { s.enabled = false; s.time = 0; }
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public bool IsName(string name) { return stateName == name; }
	}

	/// <summary>A state machine of named clip states: a state moves on to its next one at its end, or on a trigger.</summary>
	public class Animator : Behaviour, IAnimated
	{
		public class State
		{
			public AnimationClip clip;
			public string next;
			public readonly Dictionary<string, string> onTrigger = new Dictionary<string, string>();
		}

		public readonly List<State> states = new List<State>();
		public float speed = 1;
		readonly HashSet<string> triggers = new HashSet<string>();
		State current;
		float time;
		bool fresh;

		public State AddState(AnimationClip clip, string next = null)
		{
			State s = new State { clip = clip, next = next };
			states.Add(s);
			return s;
		}

		/// <summary>
		/// Unity's StringToHash gives the same number for a name in every run, but
		/// string.GetHashCode can differ between processes on .NET Core, so only hashes made in
		/// this process match.
		/// </summary>
		public static int StringToHash(string name) { return name.GetHashCode(); }
		public void SetTrigger(string name) { triggers.Add(name); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			// The layer argument is ignored, since every state sits on one layer here.
			return new AnimatorStateInfo { stateName = current?.clip.name };
		}

		public void Play(int stateNameHash) { Play(stateNameHash, 0, 0); }
		/// <summary>A hash that names no state replays the current one.</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			// For a hash that matches no state, Unity instead warns that the state could not be
			// found.
			State s = states.Find(x => StringToHash(x.clip.name) == stateNameHash) ?? current ?? (states.Count > 0 ? states[0] : null);
			Enter(s, normalizedTime);
		}

		void Enter(State s, float normalizedTime)
		{
			current = s;
			time = s == null ? 0 : normalizedTime * s.clip.length;
			fresh = true;
		}

		internal override void OnActivated() { Enter(states.Count > 0 ? states[0] : null, 0); triggers.Clear(); }

		public void Advance(float dt)
		{
			if (current == null) return;
			string target;
			foreach (string trigger in triggers)
				if (current.onTrigger.TryGetValue(trigger, out target))
				{
					triggers.Remove(trigger);
					Enter(states.Find(x => x.clip.name == target), 0);
					break;
				}
			State state = current;
			float from = time, to = from + dt * speed, length = state.clip.length;
			bool ended = speed > 0 && to >= length;
			if (ended) to = length;
			if (to < 0) to = 0;
			bool wasFresh = fresh;
			fresh = false;
			if (to != from || wasFresh) state.clip.Fire(gameObject, from, to, wasFresh);
			if (current != state) return;
			time = to;
			if (!ended) return;
			if (state.next != null) Enter(states.Find(x => x.clip.name == state.next), 0);
			else if (state.clip.loop) { time = 0; fresh = true; }
		}
	}
}
