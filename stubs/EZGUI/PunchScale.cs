// Stand-in for EZ GUI's PunchScale: swells the scale of a GameObject by a magnitude and springs back to it.
using UnityEngine;

public class PunchScale : EZPunchAnimation
{
	protected override void Capture()
	{
		origScale = subTrans.localScale;
	}

	protected override void Restore()
	{
		subTrans.localScale = origScale;
	}

	protected override void Apply(float x)
	{
		subTrans.localScale = origScale + magnitude * PunchCurve(x);
	}

	public static PunchScale Do(GameObject sub, Vector3 magnitude, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		PunchScale anim = new PunchScale();
		anim.Setup(sub, magnitude, duration, delay, startDel, del);
		return anim;
	}
}
