// Stand-in for 2D Toolkit's tk2dSpriteCollectionSize: how a sprite made from a texture is sized.
public class tk2dSpriteCollectionSize
{
	/// <summary>One texture pixel to one unit, as a tk2dCamera shows it.</summary>
	public float pixelsPerMeter = 1.0f;

	public static tk2dSpriteCollectionSize ForTk2dCamera()
	{
		return new tk2dSpriteCollectionSize();
	}
}
