/// <summary>
/// General callback carrying a single int index.
/// </summary>
public delegate void Delegate_Int(int _index);
