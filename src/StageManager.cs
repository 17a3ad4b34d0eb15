using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스테이지 시작 응답(웨이브 목록)을 회차별로 보관한다.
/// 지연 시간이 0인 몬스터는 회차 시작 때, 그 외는 시간 목록(waveTimeList)으로 차례로 나온다.
/// </summary>
public class StageManager
{
	static StageManager m_pInstance = null;
	public static StageManager instance
	{
		get
		{
			if (m_pInstance == null)
				m_pInstance = new StageManager();
			return m_pInstance;
		}
	}

	Dictionary<BattleRound, List<WaveMonData>> m_WaveDic = new Dictionary<BattleRound, List<WaveMonData>>();
	List<WaveMonData> m_WaveTimeList = new List<WaveMonData>();

	/// <summary>
	/// 일일 던전 : 회차 없이 시간 순서대로 나오는 목록.
	/// </summary>
	public List<WaveMonData> waveTimeList { get { return m_WaveTimeList; } }

	void clear_Data()
	{
		m_WaveDic.Clear();
		m_WaveTimeList.Clear();
	}

	//일반 스테이지
	public void load_StageData(List<object> _waveList)
	{
		clear_Data();
		if (_waveList == null) return;
		for (int i = 0; i < _waveList.Count; i++)
		{
			Dictionary<string, object> dic = _waveList[i] as Dictionary<string, object>;
			if (dic == null) continue;
			add_Wave(new WaveMonData(dic));
		}
	}

	//일일 던전 웨이브
	public void load_WaveStageData(List<object> _waveList)
	{
		load_StageData(_waveList);
		foreach (List<WaveMonData> list in m_WaveDic.Values)
			m_WaveTimeList.AddRange(list);
		sort_Delay(m_WaveTimeList);
	}

	//레이드 보스 : 보스 한 마리가 1회차 1번 자리
	public void load_BossStageData(Dictionary<string, object> _bossData)
	{
		clear_Data();
		if (_bossData == null) return;
		if (!_bossData.ContainsKey(JsonKey.MonIdx) && _bossData.ContainsKey(JsonKey.BossMonIdx))
			_bossData[JsonKey.MonIdx] = _bossData[JsonKey.BossMonIdx];
		WaveMonData boss = new WaveMonData(_bossData);
		boss.round = BattleRound.Round1;
		boss.delayTime = 0f;
		add_Wave(boss);
	}

	void add_Wave(WaveMonData _data)
	{
		if (!m_WaveDic.ContainsKey(_data.round))
			m_WaveDic.Add(_data.round, new List<WaveMonData>());
		m_WaveDic[_data.round].Add(_data);
	}

	static void sort_Delay(List<WaveMonData> _list)
	{
		// 같은 시간은 들어온 순서를 지킨다.
		List<WaveMonData> copy = new List<WaveMonData>(_list);
		_list.Clear();
		_list.AddRange(System.Linq.Enumerable.OrderBy(copy, w => w.delayTime));
	}

	/// <summary>
	/// 회차의 전체 몬스터 목록(없으면 빈 목록).
	/// </summary>
	public List<WaveMonData> get_WaveList(BattleRound _round)
	{
		if (m_WaveDic.ContainsKey(_round))
			return m_WaveDic[_round];
		return new List<WaveMonData>();
	}

	/// <summary>
	/// 회차에서 시간차로 나오는 몬스터(지연 시간 &gt; 0)를 시간 순서로 담은 새 목록. 전투가 나온 것을 지워가며 쓴다.
	/// </summary>
	public List<WaveMonData> get_waveTimeList(BattleRound _round)
	{
		List<WaveMonData> list = new List<WaveMonData>();
		List<WaveMonData> wave = get_WaveList(_round);
		for (int i = 0; i < wave.Count; i++)
		{
			if (wave[i].tableID != 0 && wave[i].delayTime > 0f)
				list.Add(wave[i]);
		}
		sort_Delay(list);
		return list;
	}
}
