// Stand-in for CodeStage Anti-Cheat's SpeedHackDetector: each second compares the process's own clock (a Stopwatch, which a speed hack would speed up) with the system clock and calls its callback (once) when the game's clock runs ahead.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public class SpeedHackDetector : MonoBehaviour
	{
		static SpeedHackDetector instance;
		static readonly System.Diagnostics.Stopwatch s_Watch = System.Diagnostics.Stopwatch.StartNew();

		/// <summary>Seconds between two checks.</summary>
		public float interval = 1f;
		/// <summary>Checks in a row that must find the game's clock ahead before it counts as a speed hack.</summary>
		public int maxFalsePositives = 3;
		/// <summary>How far (seconds) the game's clock may get ahead of the system clock in one check.</summary>
		public float threshold = 0.5f;

		Action onDetection;
		bool isRunning;
		float lastRealTime;
		long lastClockTicks;
		int falsePositives;

		public static SpeedHackDetector Instance
		{
			get
			{
				if (instance == null)
					instance = new GameObject("Anti-Cheat Toolkit Speed Hack Detector").AddComponent<SpeedHackDetector>();
				return instance;
			}
		}

		public static void StartDetection(Action callback)
		{
			SpeedHackDetector d = Instance;
			d.onDetection = callback;
			d.isRunning = true;
			d.falsePositives = 0;
			d.lastRealTime = (float)s_Watch.Elapsed.TotalSeconds;
			d.lastClockTicks = DateTime.UtcNow.Ticks;
		}

		public static void StopDetection()
		{
			if (instance != null)
			{
				instance.isRunning = false;
				instance.onDetection = null;
			}
		}

		void Awake()
		{
			if (instance == null)
				instance = this;
			DontDestroyOnLoad(gameObject);
		}

		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}

		void Update()
		{
			if (!isRunning)
				return;
			float realTime = (float)s_Watch.Elapsed.TotalSeconds;
			float gameElapsed = realTime - lastRealTime;
			if (gameElapsed < interval)
				return;

			long ticks = DateTime.UtcNow.Ticks;
			float clockElapsed = (float)TimeSpan.FromTicks(ticks - lastClockTicks).TotalSeconds;
			lastRealTime = realTime;
			lastClockTicks = ticks;

			if (gameElapsed - clockElapsed > threshold)
			{
				falsePositives++;
				if (falsePositives >= maxFalsePositives)
				{
					Action callback = onDetection;
					isRunning = false;
					onDetection = null;
					if (callback != null)
						callback();
				}
			}
			else
			{
				falsePositives = 0;
			}
		}
	}
}
