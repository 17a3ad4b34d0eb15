using UnityEngine;

public enum RandomChoiceState
{
    /// <summary>
    /// None is zero and is the default.
    /// </summary>
    None,
    Success,
    Stop,
    Fail
}
