/// <summary>
/// Parameterless callback raised when getting a unit has ended.
/// </summary>
public delegate void GetUnitEndDel();
