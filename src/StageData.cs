using UnityEngine;

/// <summary>
/// 스테이지 번호. 인덱스는 (던전 타입 &lt;&lt; 12) + (월드 번호 &lt;&lt; 6) + 스테이지 번호로 묶여 있고,
/// 월드 인덱스는 스테이지 번호가 0인 값이다.
/// </summary>
public class StageData
{
	private DungeonType m_DungeonType;
	private int m_nWorldNum;
	private int m_nStageNum;

	public StageData(int _stageIndex)
	{
		m_DungeonType = (DungeonType)(_stageIndex >> 12);
		m_nWorldNum = (_stageIndex >> 6) & 0x3F;
		m_nStageNum = _stageIndex & 0x3F;
	}

	public StageData(DungeonType _type, int _worldNum)
		: this(_type, _worldNum, 0)
	{
	}

	public StageData(DungeonType _type, int _worldNum, int _stageNum)
	{
		m_DungeonType = _type;
		m_nWorldNum = _worldNum;
		m_nStageNum = _stageNum;
	}

	public DungeonType dungeonType { get { return m_DungeonType; } }
	public int worldNum { get { return m_nWorldNum; } }
	public int stageNum { get { return m_nStageNum; } }

	public int stageIndex { get { return ((int)m_DungeonType << 12) + (m_nWorldNum << 6) + m_nStageNum; } }
	public int worldIndex { get { return ((int)m_DungeonType << 12) + (m_nWorldNum << 6); } }
}
