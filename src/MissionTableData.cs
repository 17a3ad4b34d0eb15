using System;
using System.Collections.Generic;

/// <summary>
/// Mission table row: what the mission asks (category and goal count) and what it gives.
/// </summary>
public class MissionTableData
{
	public MissionTableData(List<object> values)
	{
		int nIdx = 0;
		m_nIDX = Convert.ToInt32(values[nIdx++]);
		m_Type = (MissionType)Convert.ToInt32(values[nIdx++]);
		m_nMainCategory = Convert.ToInt32(values[nIdx++]);
		m_nSubCategory = Convert.ToInt32(values[nIdx++]);
		m_nCode = Convert.ToInt32(values[nIdx++]);
		m_nGlCount = Convert.ToInt32(values[nIdx++]);
		m_MoneyType = (MoneyType)Convert.ToInt32(values[nIdx++]);
		m_nRewardIdx = Convert.ToInt32(values[nIdx++]);
		m_nRewardNum = Convert.ToInt32(values[nIdx++]);
		m_nGetExp = Convert.ToInt32(values[nIdx++]);
		m_nDoubleVipLv = Convert.ToInt32(values[nIdx++]);
		// The progress count is shown only when the column is 1.
		m_bUIShow = Convert.ToInt32(values[nIdx++]) == 1;
		m_sMissionText = Convert.ToString(values[nIdx++]);
	}

	public int idx { get { return m_nIDX; } }
	public MissionType type { get { return m_Type; } }
	public int mainCategory { get { return m_nMainCategory; } }
	public int subCategory { get { return m_nSubCategory; } }
	/// <summary>
	/// What the mission counts, e.g. a stage clear or a unit level-up.
	/// </summary>
	public int code { get { return m_nCode; } }
	public int GlCount { get { return m_nGlCount; } }
	public MoneyType moneyType { get { return m_MoneyType; } }
	public int rewardIdx { get { return m_nRewardIdx; } }
	public int rewardNum { get { return m_nRewardNum; } }
	public int getExp { get { return m_nGetExp; } }

	/// <summary>
	/// VIP level from which the reward is doubled; 0 means no bonus.
	/// </summary>
	public int doubleVipLv { get { return m_nDoubleVipLv; } }
	public bool uiShow { get { return m_bUIShow; } }
	public string missionText { get { return m_sMissionText; } }

	/// <summary>
	/// Login missions keep their login kind in the main category.
	/// </summary>
	public bool isLoginMissionType(LoginMissionType _type)
	{
		return m_nMainCategory == (int)_type;
	}

	#region Private
	private int m_nIDX;
	private MissionType m_Type;
	private int m_nMainCategory;
	private int m_nSubCategory;
	private int m_nCode;
	private int m_nGlCount;
	private MoneyType m_MoneyType;
	private int m_nRewardIdx;
	private int m_nRewardNum;
	private int m_nGetExp;
	private int m_nDoubleVipLv;
	private bool m_bUIShow;
	private string m_sMissionText;
	#endregion
}
