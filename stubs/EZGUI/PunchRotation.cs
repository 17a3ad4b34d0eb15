// Stand-in for EZ GUI's PunchRotation: turns a GameObject by a magnitude (Euler angles) and springs back to its rotation.
using UnityEngine;

public class PunchRotation : EZPunchAnimation
{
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
		subTrans.localRotation = origRotation * Quaternion.Euler(magnitude * PunchCurve(x));
	}

	public static PunchRotation Do(GameObject sub, Vector3 magnitude, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		PunchRotation anim = new PunchRotation();
		anim.Setup(sub, magnitude, duration, delay, startDel, del);
		return anim;
	}
}
