using UnityEngine;

public enum RandomChoiceState
{
    /// <summary>
    /// None is zero and is the default.
    /// </summary>
    None,
    Success,
    Stop,
    Fail,
    WaitStart           // 결과 전 (결과 이미지 없음)
}
