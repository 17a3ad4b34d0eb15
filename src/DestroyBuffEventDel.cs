/// <summary>
/// Callback receiving the BuffData of a buff being destroyed.
/// </summary>
public delegate void DestroyBuffEventDel(BuffData data);
