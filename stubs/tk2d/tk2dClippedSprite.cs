// Stand-in for 2D Toolkit's tk2dClippedSprite: a sprite shown in part (see tk2dBaseSprite).
using UnityEngine;

[AddComponentMenu("2D Toolkit/Sprite/tk2dClippedSprite")]
public class tk2dClippedSprite : tk2dBaseSprite
{
}
