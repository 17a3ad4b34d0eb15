/// <summary>
/// Callback told by a bool whether encouraging is possible.
/// </summary>
public delegate void EncourageButtonDel(bool _isPossible);
