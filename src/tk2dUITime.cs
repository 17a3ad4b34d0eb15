/*
 * Keeps a UI frame delta unaffected by Time.timeScale; Init seeds it, Update refreshes it per
 * call.
 */
using UnityEngine;

public static class tk2dUITime
{
	private static double lastRealTime;
	public static float deltaTime {
		get {
			return _deltaTime;
		}
	}

	public static void Init() {
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}

	public static void Update()	{
		float t = Time.realtimeSinceStartup;
		// Under 0.001 timeScale, real time since last Update is used, capped at 0.06666667;
		// otherwise 0.008 / 0.5 gives 0.016.
		if (Time.timeScale < 0.001f) {
			_deltaTime = Mathf.Min( 0.06666667f, (float)(t - lastRealTime)  );
		}
		else {
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = t;
	}

	// Normally equivalent to Time.deltaTime
	static float _deltaTime = 1.0f / 60.0f;
}
