// Stand-in for EZ GUI's punch and shake tweens: the common part of PunchScale, PunchRotation and ShakeRotation, which swing a value away from where it was and bring it back there.
using UnityEngine;

public abstract class EZPunchAnimation : EZAnimation
{
	protected Vector3 magnitude;
	protected Vector3 origScale;
	protected Quaternion origRotation;

	protected abstract void Capture();

	protected abstract void Restore();

	/// <summary>Offset at x (0..1 of the duration): 0 at both ends.</summary>
	protected abstract void Apply(float x);

	protected void Setup(GameObject sub, Vector3 mag, float dur, float del, CompletionDelegate startDel, CompletionDelegate del2)
	{
		// A new swing of the same kind takes over from one still running, which first puts the object back.
		foreach (EZAnimation a in EZAnimator.Find(GetType(), sub))
		{
			EZPunchAnimation p = (EZPunchAnimation)a;
			if (p.captured)
				p.Restore();
			p.Stop();
		}
		magnitude = mag;
		Begin(sub, ANIM_MODE.By, linear, dur, del, startDel, del2);
	}

	bool captured;

	protected override void OnStart()
	{
		Capture();
		captured = true;
	}

	protected override void DoAnim(float time)
	{
		Apply(Mathf.Clamp01(time / duration));
	}

	protected override void OnEnd()
	{
		Restore();
	}

	/// <summary>A quick rise to about the full magnitude, then a swing that dies away by the end.</summary>
	protected static float PunchCurve(float x)
	{
		return Mathf.Sin(3f * Mathf.PI * x) * (1f - x);
	}
}
