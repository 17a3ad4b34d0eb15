// Stand-in for the Unity engine (legacy Animation, AnimationState, AnimationClip, ParticleSystem): clocks that run on the frame loop, nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public AnimationClip() { }
	}

	public class AnimationState
	{
		internal Animation m_Owner;
		internal bool m_Enabled;
		internal bool m_Queued;
		internal QueueMode m_QueueMode;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		internal WrapMode EffectiveWrap
		{
			get
			{
				WrapMode w = wrapMode;
				if (w == WrapMode.Default && m_Owner != null) w = m_Owner.wrapMode;
				if (w == WrapMode.Default && clip != null) w = clip.wrapMode;
				return w == WrapMode.Default ? WrapMode.Once : w;
			}
		}
		internal AnimationState CloneFor(Animation owner)
		{
			return new AnimationState { m_Owner = owner, m_Enabled = m_Enabled, m_Queued = m_Queued, m_QueueMode = m_QueueMode, clip = clip, name = name, weight = weight, wrapMode = wrapMode, time = time, speed = speed, layer = layer, blendMode = blendMode };
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		bool m_AutoPlayed;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; } = WrapMode.Default;
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; } = AnimationCullingType.AlwaysAnimate;
		public Bounds localBounds { get; set; }

		internal override bool NeedsEngineUpdate { get { return true; } }

		AnimationState Find(string name)
		{
			for (int i = 0; i < m_States.Count; i++) if (m_States[i].name == name) return m_States[i];
			return null;
		}
		AnimationState GetOrCreate(string name)
		{
			AnimationState s = Find(name);
			if (s != null) return s;
			AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
			s = new AnimationState { m_Owner = this, clip = c, name = name };
			m_States.Add(s);
			return s;
		}

		/// <summary>
		/// An unknown name creates a new state with a blank clip here, so this never returns null;
		/// Unity returns null for a name it has no state for.
		/// </summary>
		public AnimationState this[string name] { get { return GetOrCreate(name); } }
		public bool isPlaying { get { foreach (AnimationState s in m_States) if (s.m_Enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.m_Enabled; }
		public int GetClipCount() { return m_States.Count; }
		/// <summary>
		/// This also creates a state for an unknown name, where Unity's GetClip gives null.
		/// </summary>
		public AnimationClip GetClip(string name) { return GetOrCreate(name).clip; }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState s = Find(newName);
			if (s == null) { s = new AnimationState { m_Owner = this, name = newName }; m_States.Add(s); }
			s.clip = clip;
		}

		string DefaultName
		{
			get
			{
				if (clip != null) return string.IsNullOrEmpty(clip.name) ? "Default" : clip.name;
				return m_States.Count > 0 ? m_States[0].name : null;
			}
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { string n = DefaultName; return n != null && Play(n, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>
		/// An unknown name gets a new state and the call returns true; Unity finds no state, logs
		/// an error and returns false.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			if (animation == null) return false;
			AnimationState s = GetOrCreate(animation);
			foreach (AnimationState o in m_States)
			{
				if (ReferenceEquals(o, s)) continue;
				if (mode == PlayMode.StopAll || o.layer == s.layer) { o.m_Enabled = false; o.time = 0f; o.m_Queued = false; }
			}
			if (!s.m_Enabled) s.time = 0f;
			s.m_Enabled = true;
			s.m_Queued = false;
			return true;
		}
		/// <summary>
		/// This switches at once with no fade, since it only calls Play; Unity blends the two clips
		/// over 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				Play(animation, mode);
				return GetOrCreate(animation);
			}
			AnimationState src = GetOrCreate(animation);
			AnimationState q = src;
			if (src.m_Enabled)
			{
				q = src.CloneFor(this);
				q.name = animation + " - Queued Clone";
				q.m_Enabled = false;
				m_States.Add(q);
			}
			q.time = 0f;
			q.m_Queued = true;
			q.m_QueueMode = queue;
			return q;
		}
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }

		public void Stop() { foreach (AnimationState s in m_States) { s.m_Enabled = false; s.time = 0f; s.m_Queued = false; } }
		/// <summary>
		/// Sample is empty here; Unity evaluates every enabled state at its current time and
		/// applies the result to the object at once.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		/// <summary>
		/// Only the state clocks advance here. Weight, blendMode and the clip's curves change
		/// nothing on the object, unlike Unity, which moves the animated properties each frame.
		/// </summary>
		internal override void EngineUpdate()
		{
			if (!m_AutoPlayed)
			{
				m_AutoPlayed = true;
				if (playAutomatically && clip != null && !isPlaying) Play();
			}
			float dt = Time.deltaTime;
			bool anyPlaying = false;
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.m_Enabled) continue;
				s.time += dt * s.speed;
				float len = s.length;
				WrapMode w = s.EffectiveWrap;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) { anyPlaying = true; continue; }
				bool finished = s.speed >= 0f ? s.time >= len : s.time <= 0f;
				if (finished) { s.m_Enabled = false; s.time = 0f; if (s.name.EndsWith(" - Queued Clone")) m_States.Remove(s); }
				else anyPlaying = true;
			}
			if (!anyPlaying)
			{
				foreach (AnimationState s in m_States)
				{
					if (!s.m_Queued) continue;
					s.m_Queued = false;
					s.m_Enabled = true;
					s.time = 0f;
					break;
				}
			}
		}

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			Animation a = (Animation)source;
			m_Enabled = a.m_Enabled;
			clip = a.clip; playAutomatically = a.playAutomatically; wrapMode = a.wrapMode; animatePhysics = a.animatePhysics; cullingType = a.cullingType; localBounds = a.localBounds;
			m_States = new List<AnimationState>();
			foreach (AnimationState s in a.m_States)
			{
				AnimationState c = s.CloneFor(this);
				c.m_Enabled = false;
				c.time = 0f;
				c.m_Queued = false;
				m_States.Add(c);
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
		bool m_Playing, m_Paused, m_AutoPlayed;
		float m_Time;

		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float gravityModifier { get; set; }
		public bool enableEmission { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public float time { get { return m_Time; } set { m_Time = value; } }

		internal override bool NeedsEngineUpdate { get { return true; } }

		ParticleSystem[] Targets(bool withChildren)
		{
			if (!withChildren) return new[] { this };
			return gameObject.GetComponentsInChildren<ParticleSystem>(true);
		}
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren))
			{
				if (!p.m_Paused && !p.m_Playing) p.m_Time = 0f;
				p.m_Playing = true; p.m_Paused = false; p.m_AutoPlayed = true;
			}
		}
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) { if (p.m_Playing) p.m_Paused = true; p.m_AutoPlayed = true; } }

		internal override void EngineUpdate()
		{
			if (!m_AutoPlayed)
			{
				m_AutoPlayed = true;
				if (playOnAwake) { m_Playing = true; m_Time = 0f; }
			}
			if (!m_Playing || m_Paused) return;
			m_Time += Time.deltaTime * playbackSpeed;
			if (loop)
			{
				if (duration > 0f && m_Time >= duration) m_Time %= duration;
			}
			else if (m_Time >= startDelay + duration + startLifetime) m_Playing = false;
		}

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			cloner.CopyAllFields(source, this, typeof(Component));
			m_Playing = false; m_Paused = false; m_AutoPlayed = false; m_Time = 0f;
		}
	}
}
