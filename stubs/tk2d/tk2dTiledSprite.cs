// Stand-in for 2D Toolkit's tk2dTiledSprite: a tiled sprite that keeps its dimensions and anchor.
using UnityEngine;

[AddComponentMenu("2D Toolkit/Sprite/tk2dTiledSprite")]
public class tk2dTiledSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _dimensions = new Vector2(50.0f, 50.0f);
	[SerializeField] Anchor _anchor = Anchor.LowerLeft;

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}

	public Anchor anchor
	{
		get { return _anchor; }
		set { _anchor = value; }
	}
}
