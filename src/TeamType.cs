using UnityEngine;

/// <summary>
/// team type.</summary>
public enum TeamType
{
    /// <summary>
    /// Monster is zero; Max is the count.
    /// </summary>
    Monster,    //몬스터
    Hero,        //유저
    HeroAI,     //AI
    Max
}
