/// <summary>
/// Kinds of loadable assets, numbered from Map = 0, with Max after Font.
/// </summary>
public enum AssetType
{
	Map = 0,
	Unit,
	BGM,
	FX,
	Texture,
	SpriteColletion,
	ImageSpriteCollection,
	Effect,
	AddText,
	ChageText,
	Font,

	Max
}
