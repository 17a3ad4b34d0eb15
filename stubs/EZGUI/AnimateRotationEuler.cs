// Stand-in for EZ GUI's AnimateRotationEuler: tweens the local rotation of a GameObject through Euler angles.
using UnityEngine;

public class AnimateRotationEuler : EZVector3Animation
{
	protected override Vector3 GetValue()
	{
		return subTrans.localEulerAngles;
	}

	protected override void SetValue(Vector3 v)
	{
		subTrans.localRotation = Quaternion.Euler(v);
	}

	public static AnimateRotationEuler Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotationEuler anim = new AnimateRotationEuler();
		anim.Setup(sub, mode, true, begin, dest, interp, dur, delay, startDel, del);
		return anim;
	}

	public static AnimateRotationEuler Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimateRotationEuler anim = new AnimateRotationEuler();
		anim.Setup(sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del);
		return anim;
	}
}
