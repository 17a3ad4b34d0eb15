/// <summary>
/// AI targeting modes: Free is 0, then MonAITarget and ANGRY.
/// </summary>
public enum AITargetState
{
    Free = 0,
    MonAITarget,
    ANGRY
}
