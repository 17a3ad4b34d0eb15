// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection (atlas) that sprites are switched to; its sprites are known by name only.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
