// Stand-in for CodeStage Anti-Cheat's ObscuredCheatingDetector: while it runs, an Obscured value whose stored copies disagree calls its callback (once).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public class ObscuredCheatingDetector : MonoBehaviour
	{
		static ObscuredCheatingDetector instance;

		/// <summary>Stop and remove the detector once it has detected.</summary>
		public bool autoDispose = true;
		/// <summary>Keep the detector's object when scenes change.</summary>
		public bool keepAlive = true;

		Action onDetection;
		bool isRunning;

		public static ObscuredCheatingDetector Instance
		{
			get
			{
				if (instance == null)
					instance = new GameObject("Anti-Cheat Toolkit Detectors").AddComponent<ObscuredCheatingDetector>();
				return instance;
			}
		}

		public static bool IsRunning
		{
			get { return instance != null && instance.isRunning; }
		}

		public static void StartDetection(Action callback)
		{
			Instance.onDetection = callback;
			Instance.isRunning = true;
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
			if (keepAlive)
				DontDestroyOnLoad(gameObject);
		}

		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}

		internal static int NewCryptoKey()
		{
			return System.Random.Shared.Next(1, int.MaxValue);
		}

		internal static void ReportCheating()
		{
			if (!IsRunning)
				return;
			ObscuredCheatingDetector d = instance;
			Action callback = d.onDetection;
			d.isRunning = false;
			d.onDetection = null;
			if (callback != null)
				callback();
			if (d.autoDispose && d != null)
				Destroy(d.gameObject);
		}
	}
}
