// Stand-in for EZ GUI's tweens of a Vector3 (scale, position, Euler rotation): the common part of AnimateScale, AnimatePosition and AnimateRotationEuler.
using UnityEngine;

public abstract class EZVector3Animation : EZAnimation
{
	bool hasBegin;
	Vector3 begin;
	Vector3 dest;
	Vector3 start;
	Vector3 delta;

	protected abstract Vector3 GetValue();

	protected abstract void SetValue(Vector3 v);

	protected void Setup(GameObject sub, ANIM_MODE m, bool hasBeginValue, Vector3 beginValue, Vector3 destValue, Interpolator interp, float dur, float del, CompletionDelegate startDel, CompletionDelegate del2)
	{
		hasBegin = hasBeginValue;
		begin = beginValue;
		dest = destValue;
		Begin(sub, m, interp, dur, del, startDel, del2);
	}

	protected override void OnStart()
	{
		start = (mode == ANIM_MODE.FromTo && hasBegin) ? begin : GetValue();
		Vector3 end = (mode == ANIM_MODE.By) ? start + dest : dest;
		delta = end - start;
		SetValue(start);
	}

	protected override void DoAnim(float time)
	{
		SetValue(Interp(interpolator, time, start, delta, duration));
	}

	protected override void OnEnd()
	{
		SetValue(start + delta);
	}
}
