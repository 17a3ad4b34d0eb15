using System;
using System.Collections.Generic;

/// <summary>
/// Extra reward a stage gives once: the item, and the side of the stage icon its mark is shown on.
/// </summary>
public class StageExtraRewardTable
{
	public StageExtraRewardTable(List<object> values)
	{
		int nIdx = 0;
		m_nStageIndex = Convert.ToInt32(values[nIdx++]);
		m_MoneyType = (MoneyType)Convert.ToInt32(values[nIdx++]);
		m_nItemIndex = Convert.ToInt32(values[nIdx++]);
		m_nItemCount = Convert.ToInt32(values[nIdx++]);
		m_UIDir = (ExtraRewardDir)Convert.ToInt32(values[nIdx++]);
	}

	public int stageIndex { get { return m_nStageIndex; } }
	public MoneyType moneyType { get { return m_MoneyType; } }
	public int itemIndex { get { return m_nItemIndex; } }
	public int itemCount { get { return m_nItemCount; } }
	public ExtraRewardDir uiDir { get { return m_UIDir; } }

	#region Private
	private int m_nStageIndex;
	private MoneyType m_MoneyType;
	private int m_nItemIndex;
	private int m_nItemCount;
	private ExtraRewardDir m_UIDir;
	#endregion
}
