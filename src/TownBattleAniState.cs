using UnityEngine;

public enum TownBattleAniState
{
    /// <summary>
    /// Max is the count of states, not a state.
    /// </summary>
    None,
    Idle,   //기본
    Attack, //공격
    Skill,  //스킬
    Hit,    //맞음
    KnockBack,//넉백
    Win,    //승리
    Die,    //죽음
    Move,   //이동
    Max,
}
