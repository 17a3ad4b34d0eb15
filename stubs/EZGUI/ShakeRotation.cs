// Stand-in for EZ GUI's ShakeRotation: rocks a GameObject to and fro by a magnitude (Euler angles) a number of times, fading out, and leaves it as it was.
using UnityEngine;

public class ShakeRotation : EZPunchAnimation
{
	float oscillations;

	protected override void Capture()
	{
		origRotation = subTrans.localRotation;
	}

	protected override void Restore()
	{
		subTrans.localRotation = origRotation;
	}

	protected override void Apply(float x)
	{
		float swing = Mathf.Sin(2f * Mathf.PI * oscillations * x) * (1f - x);
		subTrans.localRotation = origRotation * Quaternion.Euler(magnitude * swing);
	}

	public static ShakeRotation Do(GameObject sub, Vector3 magnitude, float oscillations, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		ShakeRotation anim = new ShakeRotation();
		anim.oscillations = oscillations;
		anim.Setup(sub, magnitude, duration, delay, startDel, del);
		return anim;
	}
}
