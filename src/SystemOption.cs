using UnityEngine;
/// <summary>
/// system option.</summary>
public enum SystemOption
{
    /// <summary>
    /// Max is the option count and is not an option.
    /// </summary>
    BgmSound,             //bgm 볼륨
    EffSound,             //효과음 볼륨
    LowSpecMode,          //low quality
    Max,
}
