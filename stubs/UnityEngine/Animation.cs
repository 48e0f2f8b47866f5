// Stand-in for Unity's legacy Animation, AnimationClip, AnimationState and AnimationEvent: no poses, but clips
// play by name for their length (speed, wrap mode) and send their events to the GameObject as messages at their times.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length { get; internal set; }
		public WrapMode wrapMode { get; set; }

		internal override Object CloneAsset()
		{
			AnimationClip copy = (AnimationClip)base.CloneAsset();
			copy.m_Events = new List<AnimationEvent>(m_Events);
			return copy;
		}
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip) { this.clip = clip; }

		public AnimationClip clip { get; private set; }
		public string name { get { return clip.name; } }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationClip> m_Clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> m_States;
		[NonSerialized] bool m_AutoPlayed;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_States == null)
				{
					m_States = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in m_Clips) m_States[c.name] = new AnimationState(c);
				}
				return m_States;
			}
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; }
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			if (clip.name != newName)
			{
				clip = (AnimationClip)clip.CloneAsset();
				clip.m_Name = newName;
			}
			m_Clips.RemoveAll(c => c.name == newName);
			m_Clips.Add(clip);
			States[newName] = new AnimationState(clip);
		}

		public AnimationClip GetClip(string name) { return m_Clips.Find(c => c.name == name); }

		public int GetClipCount() { return m_Clips.Count; }

		public bool isPlaying
		{
			get { foreach (AnimationState s in States.Values) if (s.enabled) return true; return false; }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		/// <summary>Stops the other clips (all are on one layer) and plays this one; a clip already playing goes on from where it is.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in States.Values)
				if (s != state) { s.enabled = false; s.time = 0f; }
			if (!state.enabled) { state.enabled = true; state.time = 0f; }
			state.weight = 1f;
			if (!Player.s_Animations.Contains(this)) Player.s_Animations.Add(this);
			return true;
		}

		/// <summary>
		/// Both CrossFade forms start the clip at once at full weight with fadeLength ignored.
		/// Unity instead fades it in over that time (0.3 seconds by default) while the others fade
		/// out.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Blend(string animation, float targetWeight)
		{
			AnimationState state = this[animation];
			if (state == null) return;
			if (!state.enabled) { state.enabled = true; state.time = 0f; }
			// The weight is set at once here, where Unity moves it towards targetWeight over a
			// fade time.
			state.weight = targetWeight;
			if (!Player.s_Animations.Contains(this)) Player.s_Animations.Add(this);
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		public void Sample() { }

		internal override void EngineEnable()
		{
			if (m_AutoPlayed || !playAutomatically || clip == null) return;
			m_AutoPlayed = true;
			Play();
		}

		/// <summary>Moves the playing clips on by dt, sending the events passed; false once nothing plays.</summary>
		internal bool Tick(float dt)
		{
			bool any = false;
			foreach (AnimationState s in new List<AnimationState>(States.Values))
			{
				if (!s.enabled) continue;
				float prev = s.time, next = prev + dt * s.speed, len = s.length;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
				// PingPong wraps like Loop here: time starts again from 0 rather than running back
				// as in Unity.
				bool loop = mode == WrapMode.Loop || mode == WrapMode.PingPong;
				if (next >= len && len >= 0f && !loop && mode != WrapMode.ClampForever)
				{
					s.time = len;
					Fire(s, prev, len, true);
					if (s.enabled && s.time >= len) { s.enabled = false; s.time = 0f; }
				}
				else if (next >= len && loop && len > 0f)
				{
					s.time = next % len;
					Fire(s, prev, len, false);
					Fire(s, 0f, s.time, false);
				}
				else
				{
					s.time = next;
					Fire(s, prev, next, false);
				}
				any |= s.enabled;
			}
			return any;
		}

		void Fire(AnimationState s, float from, float to, bool toIncluded)
		{
			foreach (AnimationEvent e in s.clip.m_Events.ToArray())
			{
				if (m_Destroyed || !s.enabled) return;
				if (e.time >= from && (e.time < to || toIncluded && e.time <= to))
					m_GameObject.SendMessage(e.functionName, null, SendMessageOptions.RequireReceiver);
			}
		}
	}
}
