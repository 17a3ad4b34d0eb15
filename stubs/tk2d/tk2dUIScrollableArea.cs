// Stand-in for 2D Toolkit's tk2dUIScrollableArea: keeps content and visible lengths and a scroll value (0..1) that moves the content and raises OnScroll.
using System;
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUIScrollableArea")]
public class tk2dUIScrollableArea : MonoBehaviour
{
	public enum Axes
	{
		XAxis,
		YAxis,
	}

	public Axes scrollAxes = Axes.YAxis;
	public GameObject contentContainer = null;

	[SerializeField] float contentLength = 0.0f;
	[SerializeField] float visibleAreaLength = 400.0f;
	float percent = 0.0f;

	public event Action<tk2dUIScrollableArea> OnScroll;

	public float ContentLength
	{
		get { return contentLength; }
		set
		{
			contentLength = value;
			UpdateContentPosition();
		}
	}

	public float VisibleAreaLength
	{
		get { return visibleAreaLength; }
		set
		{
			visibleAreaLength = value;
			UpdateContentPosition();
		}
	}

	/// <summary>Scroll position from 0 (start) to 1 (end of the content).</summary>
	public float Value
	{
		get { return percent; }
		set
		{
			float v = float.IsNaN(value) ? 0.0f : Mathf.Clamp01(value);
			if (v == percent)
				return;
			percent = v;
			UpdateContentPosition();
			if (OnScroll != null)
				OnScroll(this);
		}
	}

	void UpdateContentPosition()
	{
		if (contentContainer == null)
			return;
		float offset = percent * Mathf.Max(0.0f, contentLength - visibleAreaLength);
		Transform t = contentContainer.transform;
		Vector3 p = t.localPosition;
		if (scrollAxes == Axes.XAxis)
			p.x = -offset;
		else
			p.y = offset;
		t.localPosition = p;
	}
}
