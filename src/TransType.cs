/*
 * Easing curves for Trans. Each takes a start value, an end value and a progress from 0 to 1, and
 * returns start at 0 and end at 1. Only spring clamps its progress; the others use it as given.
 */
using UnityEngine;

/// <summary>
/// 트윈 보간 함수. EasingFunction 으로 넘긴다: (시작값, 끝값, 진행 0~1) 을 받아 그 시점의 값을 돌려준다.
/// </summary>
public class TransType
{
	public static float linear(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value);
	}

	// 끝값을 조금 넘었다가 흔들리며 돌아온다.
	public static float spring(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		// At 0.5 the inner part is sin(0.805) times 0.5 to the power 2.2, plus 0.5, or about
		// 0.657. Multiplied by 1.6, that gives about 1.05, so the value is already slightly past
		// end halfway through.
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}

	public static float easeInQuint(float start, float end, float value)
	{
		end -= start;
		return end * value * value * value * value * value + start;
	}

	public static float easeInOutQuint(float start, float end, float value)
	{
		// Progress is doubled, so the first half eases in over 0 to 1 and the second half, shifted
		// to -1 to 0, eases out. At 0.5, both halves give start plus half the distance.
		value /= 0.5f;
		end -= start;
		if (value < 1f) return end * 0.5f * value * value * value * value * value + start;
		value -= 2f;
		return end * 0.5f * (value * value * value * value * value + 2f) + start;
	}

	public static float easeInOutSine(float start, float end, float value)
	{
		end -= start;
		return -end * 0.5f * (Mathf.Cos(Mathf.PI * value) - 1f) + start;
	}

	public static float easeInCirc(float start, float end, float value)
	{
		end -= start;
		return -end * (Mathf.Sqrt(1f - value * value) - 1f) + start;
	}

	public static float easeInBounce(float start, float end, float value)
	{
		end -= start;
		// Mirrors bounceOut in both time and value, so the bounces come at the start instead of
		// the end.
		return end - bounceOut(0f, end, 1f - value) + start;
	}

	static float bounceOut(float start, float end, float value)
	{
		end -= start;
		if (value < (1f / 2.75f))
		{
			return end * (7.5625f * value * value) + start;
		}
		else if (value < (2f / 2.75f))
		{
			value -= (1.5f / 2.75f);
			return end * (7.5625f * value * value + 0.75f) + start;
		}
		else if (value < (2.5f / 2.75f))
		{
			value -= (2.25f / 2.75f);
			return end * (7.5625f * value * value + 0.9375f) + start;
		}
		// At progress 1 the remaining offset is 1/22, and 7.5625 times (1/22) squared plus
		// 0.984375 equals 1, so the curve ends exactly at end.
		value -= (2.625f / 2.75f);
		return end * (7.5625f * value * value + 0.984375f) + start;
	}
}
