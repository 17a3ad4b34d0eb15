// Stand-in for EZ GUI's EZAnimation: a tween of one value of a GameObject, run each frame by EZAnimator with its easing, delay and duration.
using System;
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE
	{
		To,
		By,
		FromTo,
	}

	public delegate float Interpolator(float time, float start, float delta, float duration);

	public delegate void CompletionDelegate(EZAnimation anim);

	protected GameObject subject;
	protected Transform subTrans;
	protected ANIM_MODE mode;
	protected Interpolator interpolator;
	protected float duration;
	protected float delay;
	protected CompletionDelegate startDelegate;
	protected CompletionDelegate completedDelegate;

	float wait;
	float timeElapsed;
	bool started;
	bool running;

	public object GetSubject()
	{
		return subject;
	}

	public bool Running
	{
		get { return running; }
	}

	protected void Begin(GameObject sub, ANIM_MODE m, Interpolator interp, float dur, float del, CompletionDelegate startDel, CompletionDelegate del2)
	{
		subject = sub;
		subTrans = sub.transform;
		mode = m;
		interpolator = interp ?? linear;
		duration = dur;
		delay = del;
		startDelegate = startDel;
		completedDelegate = del2;
		wait = del;
		timeElapsed = 0f;
		started = false;
		running = true;
		EZAnimator.Add(this);
	}

	/// <summary>Stops the animation where it is; no completion delegate is called.</summary>
	public void Stop()
	{
		running = false;
	}

	/// <summary>Advances by the frame's time; returns false once the animation is over.</summary>
	internal bool Step(float deltaTime)
	{
		if (!running)
			return false;
		if (subject == null)
		{
			running = false;
			return false;
		}

		float t = deltaTime;
		if (wait > 0f)
		{
			wait -= t;
			if (wait > 0f)
				return true;
			t = -wait;
			wait = 0f;
		}

		if (!started)
		{
			started = true;
			OnStart();
			if (startDelegate != null)
				startDelegate(this);
			if (!running || subject == null)
				return false;
		}

		timeElapsed += t;
		if (timeElapsed >= duration)
		{
			running = false;
			OnEnd();
			if (completedDelegate != null)
				completedDelegate(this);
			return false;
		}
		DoAnim(timeElapsed);
		return true;
	}

	/// <summary>Takes the start values when the delay is over (for To and By, from the object as it is then).</summary>
	protected abstract void OnStart();

	/// <summary>Sets the value at the time since the start.</summary>
	protected abstract void DoAnim(float time);

	/// <summary>Sets the end value.</summary>
	protected abstract void OnEnd();

	protected static Vector3 Interp(Interpolator interp, float time, Vector3 start, Vector3 delta, float dur)
	{
		return new Vector3(interp(time, start.x, delta.x, dur), interp(time, start.y, delta.y, dur), interp(time, start.z, delta.z, dur));
	}

	// Easing curves: time runs from 0 to duration, the value from start to start + delta.

	public static float linear(float time, float start, float delta, float duration)
	{
		return delta * time / duration + start;
	}

	/// <summary>Overshoots the end and settles on it in a damped swing.</summary>
	public static float spring(float time, float start, float delta, float duration)
	{
		float x = Mathf.Clamp01(time / duration);
		float p = 1f - Mathf.Exp(-6f * x) * Mathf.Cos(3f * Mathf.PI * x) * (1f - x);
		return start + delta * p;
	}

	public static float expIn(float time, float start, float delta, float duration)
	{
		if (time <= 0f)
			return start;
		return delta * Mathf.Pow(2f, 10f * (time / duration - 1f)) + start;
	}

	public static float expOut(float time, float start, float delta, float duration)
	{
		if (time >= duration)
			return start + delta;
		return delta * (1f - Mathf.Pow(2f, -10f * time / duration)) + start;
	}

	public static float expInOut(float time, float start, float delta, float duration)
	{
		if (time <= 0f)
			return start;
		if (time >= duration)
			return start + delta;
		float x = time / (duration / 2f);
		if (x < 1f)
			return delta / 2f * Mathf.Pow(2f, 10f * (x - 1f)) + start;
		return delta / 2f * (2f - Mathf.Pow(2f, -10f * (x - 1f))) + start;
	}
}

/// <summary>
/// The animation modes named without their class, as a few screens of the game write them (ANIM_MODE.FromTo); each is the
/// EZAnimation.ANIM_MODE of that name.
/// </summary>
public static class ANIM_MODE
{
	public const EZAnimation.ANIM_MODE To = EZAnimation.ANIM_MODE.To;
	public const EZAnimation.ANIM_MODE By = EZAnimation.ANIM_MODE.By;
	public const EZAnimation.ANIM_MODE FromTo = EZAnimation.ANIM_MODE.FromTo;
}
