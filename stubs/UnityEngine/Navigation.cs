// Stand-in for the Unity engine (NavMesh, NavMeshAgent, NavMeshObstacle, AudioSource/AudioClip): straight-line moves and kept values, no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public sealed class NavMesh
	{
		/// <summary>
		/// Always succeeds and hands back the input point unchanged, whereas Unity returns false
		/// when no NavMesh point lies within maxDistance.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
		/// <summary>
		/// Always reports no hit, whereas Unity returns true, with the blocking edge point, when
		/// the line leaves the NavMesh.
		/// </summary>
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition };
			return false;
		}
	}

	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 m_Destination;
		bool m_HasPath;
		bool m_Stopped;
		Vector3 m_Velocity;
		Vector3 m_NextPosition;
		bool m_PositionInit;

		public float speed { get; set; } = 3.5f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool autoBraking { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool isOnOffMeshLink { get { return false; } }
		public bool pathPending { get { return false; } }
		public bool isStopped { get { return m_Stopped; } set { m_Stopped = value; if (value) m_Velocity = Vector3.zero; } }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 destination { get { return m_HasPath ? m_Destination : Position; } set { SetDestination(value); } }
		public float remainingDistance
		{
			get
			{
				if (!m_HasPath) return 0f;
				float d = Vector3.Distance(Position, m_Destination);
				return d <= 1e-4f ? 0f : d;
			}
		}

		Vector3 Position
		{
			get
			{
				if (updatePosition || !m_PositionInit) return transform.position;
				return m_NextPosition;
			}
		}

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = true;
			return true;
		}
		public void Stop() { isStopped = true; }
		public void Stop(bool stopUpdates) { isStopped = true; }
		public void Resume() { isStopped = false; }
		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			m_NextPosition = newPosition;
			m_PositionInit = true;
			m_HasPath = false;
			m_Velocity = Vector3.zero;
			return true;
		}

		internal override bool NeedsEngineUpdate { get { return true; } }
		/// <summary>
		/// Moves in a straight line at full speed toward the destination, ignoring acceleration,
		/// obstacles and the NavMesh, whereas Unity follows a computed path; remainingDistance here
		/// is likewise the straight-line distance.
		/// </summary>
		internal override void EngineUpdate()
		{
			if (updatePosition || !m_PositionInit) { m_NextPosition = transform.position; m_PositionInit = true; }
			if (m_Stopped || !m_HasPath) { m_Velocity = Vector3.zero; return; }
			Vector3 pos = m_NextPosition;
			Vector3 to = m_Destination - pos;
			float dist = to.magnitude;
			if (dist <= Mathf.Max(stoppingDistance, 1e-4f)) { m_Velocity = Vector3.zero; return; }
			float step = speed * Time.deltaTime;
			float travel = Mathf.Min(step, dist - stoppingDistance);
			if (travel < 0f) travel = 0f;
			Vector3 dir = to / dist;
			Vector3 np = pos + dir * travel;
			m_Velocity = Time.deltaTime > 0f ? dir * speed : Vector3.zero;
			m_NextPosition = np;
			if (updatePosition) transform.position = np;
			if (updateRotation)
			{
				Vector3 flat = new Vector3(dir.x, 0f, dir.z);
				if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
			}
			if (travel >= dist - stoppingDistance - 1e-5f) m_Velocity = Vector3.zero;
		}
	}

	public sealed class NavMeshObstacle : Behaviour
	{
		public bool carving { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public sealed class AudioClip : Object
	{
		public AudioClip() { }
		public float length { get; set; } = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused, m_AutoPlayed;
		float m_Time;

		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		public void Play() { m_Playing = clip != null; m_Paused = false; m_Time = 0f; m_AutoPlayed = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
		public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; m_AutoPlayed = true; }

		internal override bool NeedsEngineUpdate { get { return true; } }
		internal override void EngineUpdate()
		{
			if (!m_AutoPlayed)
			{
				m_AutoPlayed = true;
				if (playOnAwake && clip != null) Play();
			}
			if (!m_Playing || m_Paused) return;
			m_Time += Time.deltaTime * Mathf.Abs(pitch);
			float len = clip == null ? 0f : clip.length;
			if (m_Time >= len)
			{
				if (loop && len > 0f) m_Time %= len;
				else { m_Playing = false; m_Time = 0f; }
			}
		}
		internal override void CopyFrom(Component source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			m_Playing = false; m_Paused = false; m_AutoPlayed = false; m_Time = 0f;
		}
	}
}
