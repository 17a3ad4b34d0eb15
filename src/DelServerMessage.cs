/// <summary>
/// Callback that receives a ChattingData server message as _check.
/// </summary>
public delegate void DelServerMessage(ChattingData _check);
