/// <summary>
/// One material an equipment needs to be made from the grade below: the material and its count.
/// </summary>
public class EquipmentUpgradeMat
{
	public EquipmentUpgradeMat(int _matID, int _matCount)
	{
		m_nMatID = _matID;
		m_nMatCount = _matCount;
	}

	public int matID { get { return m_nMatID; } }
	public int matCount { get { return m_nMatCount; } }

	private int m_nMatID;
	private int m_nMatCount;
}
