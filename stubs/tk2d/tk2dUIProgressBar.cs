// Stand-in for 2D Toolkit's tk2dUIProgressBar: keeps a fill value from 0 to 1 and its bar sprite.
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUIProgressBar")]
public class tk2dUIProgressBar : MonoBehaviour
{
	public tk2dSlicedSprite slicedSpriteBar = null;

	[SerializeField] float percent = 0.0f;

	public float Value
	{
		get { return percent; }
		set { percent = float.IsNaN(value) ? 0.0f : Mathf.Clamp01(value); }
	}
}
