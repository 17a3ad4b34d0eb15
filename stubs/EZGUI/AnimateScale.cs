// Stand-in for EZ GUI's AnimateScale: tweens the scale of a GameObject.
using UnityEngine;

public class AnimateScale : EZVector3Animation
{
	protected override Vector3 GetValue()
	{
		return subTrans.localScale;
	}

	protected override void SetValue(Vector3 v)
	{
		subTrans.localScale = v;
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale anim = new AnimateScale();
		anim.Setup(sub, mode, true, begin, dest, interp, dur, delay, startDel, del);
		return anim;
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimateScale anim = new AnimateScale();
		anim.Setup(sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del);
		return anim;
	}
}
