/// <summary>
/// One stat option of an equipment row: which stat it raises and by how much.
/// </summary>
public class EquipmentOption
{
	public EquipmentOption(StatType _statType, int _statNum)
	{
		m_StatType = _statType;
		m_nStatNum = _statNum;
	}

	public StatType statType { get { return m_StatType; } }
	public int statNum { get { return m_nStatNum; } }

	private StatType m_StatType;
	private int m_nStatNum;
}
