// Stand-in for the Unity engine (NavMesh, NavMeshAgent, NavMeshObstacle, AudioSource/AudioClip/AudioListener): straight-line moves and kept values, no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
	public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
	public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		public NavMeshPath() { }
		public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
		public void ClearCorners() { m_Corners = new Vector3[0]; }
	}

	public sealed class NavMesh
	{
		public const int AllAreas = -1;
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = areaMask, hit = true };
			return true;
		}
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.m_Corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = Vector3.Distance(sourcePosition, targetPosition), mask = areaMask, hit = false };
			return false;
		}
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, mask = areaMask, hit = true };
			return true;
		}
		public static int GetAreaFromName(string areaName) { return areaName == "Walkable" ? 0 : areaName == "Not Walkable" ? 1 : areaName == "Jump" ? 2 : -1; }
		public static int GetNavMeshLayerFromName(string layerName) { return GetAreaFromName(layerName); }
		public static float avoidancePredictionTime { get; set; } = 2f;
		public static int pathfindingIterationsPerFrame { get; set; } = 100;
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
		public float angularSpeed { get; set; } = 120f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public bool autoBraking { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool autoTraverseOffMeshLink { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public int avoidancePriority { get; set; } = 50;
		public int areaMask { get; set; } = -1;
		public int walkableMask { get { return areaMask; } set { areaMask = value; } }
		public bool isOnOffMeshLink { get { return false; } }
		public bool isOnNavMesh { get { return true; } }
		public bool pathPending { get { return false; } }
		public bool hasPath { get { return m_HasPath; } }
		public bool isPathStale { get { return false; } }
		public bool isStopped { get { return m_Stopped; } set { m_Stopped = value; if (value) m_Velocity = Vector3.zero; } }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 desiredVelocity { get { return m_Velocity; } }
		public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : Position; } }
		public Vector3 pathEndPosition { get { return m_HasPath ? m_Destination : Position; } }
		public NavMeshPath path
		{
			get
			{
				NavMeshPath p = new NavMeshPath();
				if (m_HasPath) { p.m_Corners = new[] { Position, m_Destination }; p.status = NavMeshPathStatus.PathComplete; }
				return p;
			}
			set { SetPath(value); }
		}
		public Vector3 nextPosition { get { return Position; } set { m_NextPosition = value; m_PositionInit = true; } }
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
		public bool SetPath(NavMeshPath path)
		{
			Vector3[] c = path == null ? new Vector3[0] : path.m_Corners;
			if (c.Length == 0) { ResetPath(); return false; }
			return SetDestination(c[c.Length - 1]);
		}
		public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; }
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
		public void Move(Vector3 offset)
		{
			Vector3 p = Position + offset;
			m_NextPosition = p; m_PositionInit = true;
			if (updatePosition) transform.position = p;
		}
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return NavMesh.CalculatePath(Position, targetPosition, areaMask, path); }
		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
		{
			hit = new NavMeshHit { position = Position, normal = Vector3.up, mask = areaMask, hit = false };
			return false;
		}
		public void CompleteOffMeshLink() { }
		public void ActivateCurrentOffMeshLink(bool activated) { }

		internal override bool NeedsEngineUpdate { get { return true; } }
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
		public float height { get; set; } = 2f;
		public Vector3 velocity { get; set; }
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public NavMeshObstacleShape shape { get; set; }
		public float carvingMoveThreshold { get; set; } = 0.1f;
	}

	public class OffMeshLink : Component
	{
		public bool activated { get; set; } = true;
		public Transform startTransform { get; set; }
		public Transform endTransform { get; set; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

	public sealed class AudioClip : Object
	{
		public AudioClip() { }
		public float length { get; set; } = 1f;
		public int samples { get { return (int)(length * frequency); } }
		public int channels { get; set; } = 2;
		public int frequency { get; set; } = 44100;
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
		public bool isReadyToPlay { get { return true; } }
		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused, m_AutoPlayed;
		float m_Time;
		public readonly List<AudioClip> PlayedOneShots = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool bypassEffects { get; set; }
		public int priority { get; set; } = 128;
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public float spread { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public int timeSamples { get { return clip == null ? 0 : (int)(m_Time * clip.frequency); } set { if (clip != null) m_Time = (float)value / clip.frequency; } }

		public void Play() { m_Playing = clip != null; m_Paused = false; m_Time = 0f; m_AutoPlayed = true; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayScheduled(double time) { Play(); }
		public void PlayOneShot(AudioClip clip) { if (clip != null) PlayedOneShots.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
		public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; m_AutoPlayed = true; }
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void UnPause() { m_Paused = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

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
			PlayedOneShots.Clear();
		}
	}
}
