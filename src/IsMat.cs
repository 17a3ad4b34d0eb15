/// <summary>
/// Marks an entry as Equip = 0 or Mat.
/// </summary>
public enum IsMat
{
	Equip = 0,
	Mat
}
