// Stand-in for 2D Toolkit's tk2dSpriteFromTexture: makes a sprite on its object from a texture and keeps it until Clear.
using UnityEngine;

[AddComponentMenu("2D Toolkit/Sprite/tk2dSpriteFromTexture")]
public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture texture = null;
	public tk2dSpriteCollectionSize spriteCollectionSize = null;
	public tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.MiddleCenter;
	public Transform targetTransform = null;

	public void Create(tk2dSpriteCollectionSize spriteCollectionSize, Texture texture, tk2dBaseSprite.Anchor anchor, Transform targetTransform)
	{
		this.spriteCollectionSize = spriteCollectionSize;
		this.texture = texture;
		this.anchor = anchor;
		this.targetTransform = targetTransform;
	}

	public void Clear()
	{
		texture = null;
	}
}
