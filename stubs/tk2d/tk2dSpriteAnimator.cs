// Stand-in for 2D Toolkit's tk2dSpriteAnimator: keeps the clip time that the frame loop advances (no frames are shown).
using UnityEngine;

[AddComponentMenu("2D Toolkit/Sprite/tk2dSpriteAnimator")]
public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool playAutomatically = true;

	bool playing = false;
	float clipTime = 0.0f;

	public bool Playing
	{
		get { return playing; }
	}

	public float ClipTimeSeconds
	{
		get { return clipTime; }
	}

	void Start()
	{
		if (playAutomatically)
			playing = true;
	}

	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation(float deltaTime)
	{
		if (playing)
			clipTime += deltaTime;
	}
}
