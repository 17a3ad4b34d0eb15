// Stand-in for the SS_CameraFade script: fades a screen overlay colour in or out after a delay and then calls back (nothing is drawn).
using System;
using UnityEngine;

public class SS_CameraFade : MonoBehaviour
{
	static SS_CameraFade instance;

	Color m_OverlayColor = new Color(0f, 0f, 0f, 0f);
	Color m_TargetColor;
	float m_fStartAlpha;
	float m_fDuration;
	float m_fDelay;
	float m_fTime;
	bool m_bFading;
	Action m_OnFadeFinish;

	static SS_CameraFade Instance
	{
		get
		{
			if (instance == null)
				instance = new GameObject("SS_CameraFade").AddComponent<SS_CameraFade>();
			return instance;
		}
	}

	/// <summary>The colour over the screen now.</summary>
	public static Color OverlayColor
	{
		get { return instance == null ? new Color(0f, 0f, 0f, 0f) : instance.m_OverlayColor; }
	}

	/// <summary>
	/// Fades to the colour (isFadeIn false: from clear to the colour; true: from the colour to clear) over
	/// fadeDuration seconds after fadeDelay seconds, then calls OnFadeFinish.
	/// </summary>
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action OnFadeFinish)
	{
		SS_CameraFade f = Instance;
		f.m_TargetColor = newScreenOverlayColor;
		f.m_TargetColor.a = isFadeIn ? 0f : 1f;
		f.m_fStartAlpha = isFadeIn ? 1f : 0f;
		f.m_OverlayColor = newScreenOverlayColor;
		f.m_OverlayColor.a = f.m_fStartAlpha;
		f.m_fDuration = fadeDuration;
		f.m_fDelay = fadeDelay;
		f.m_fTime = 0f;
		f.m_OnFadeFinish = OnFadeFinish;
		f.m_bFading = true;
	}

	void Update()
	{
		if (!m_bFading)
			return;
		m_fTime += Time.deltaTime;
		if (m_fTime < m_fDelay)
			return;
		float x = m_fDuration > 0f ? Mathf.Clamp01((m_fTime - m_fDelay) / m_fDuration) : 1f;
		m_OverlayColor.a = Mathf.Lerp(m_fStartAlpha, m_TargetColor.a, x);
		if (x >= 1f)
		{
			m_bFading = false;
			Action done = m_OnFadeFinish;
			m_OnFadeFinish = null;
			if (done != null)
				done();
		}
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
