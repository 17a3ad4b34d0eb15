// Stand-in for EZ GUI's AnimatePosition: tweens the local position of a GameObject.
using UnityEngine;

public class AnimatePosition : EZVector3Animation
{
	protected override Vector3 GetValue()
	{
		return subTrans.localPosition;
	}

	protected override void SetValue(Vector3 v)
	{
		subTrans.localPosition = v;
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition anim = new AnimatePosition();
		anim.Setup(sub, mode, true, begin, dest, interp, dur, delay, startDel, del);
		return anim;
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimatePosition anim = new AnimatePosition();
		anim.Setup(sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del);
		return anim;
	}
}
