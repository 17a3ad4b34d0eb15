// Stand-in for 2D Toolkit's tk2dSpriteFromTexture: makes a sprite on its object from a texture and keeps it until Clear.
using UnityEngine;

[AddComponentMenu("2D Toolkit/Sprite/tk2dSpriteFromTexture")]
public class tk2dSpriteFromTexture : MonoBehaviour
{
	Texture m_Texture;
	tk2dSpriteCollectionSize m_SpriteCollectionSize;
	tk2dBaseSprite.Anchor m_Anchor = tk2dBaseSprite.Anchor.MiddleCenter;
	Transform m_TargetTransform;

	/// <summary>The texture the sprite shows; null before Create and after Clear.</summary>
	public Texture texture
	{
		get { return m_Texture; }
	}

	public tk2dBaseSprite.Anchor anchor
	{
		get { return m_Anchor; }
	}

	public void Create(tk2dSpriteCollectionSize spriteCollectionSize, Texture texture, tk2dBaseSprite.Anchor anchor, Transform targetTransform)
	{
		m_SpriteCollectionSize = spriteCollectionSize;
		m_Texture = texture;
		m_Anchor = anchor;
		m_TargetTransform = targetTransform;
	}

	public void Clear()
	{
		m_Texture = null;
	}
}
