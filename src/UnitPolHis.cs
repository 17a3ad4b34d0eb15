using System;
using System.Collections.Generic;

/// <summary>
/// 마지막 연마(랜덤) 결과 : 어느 유닛의 몇 성 연마였는지와 굴려 나온 수치. 적용(commit) 전까지 보관한다.
/// </summary>
public class UnitPolHis
{
	int m_nMonIdx = 0;
	Dictionary<int, int[]> m_UnitPolHisDic = new Dictionary<int, int[]>();

	public int MonIdx { get { return m_nMonIdx; } }
	public Dictionary<int, int[]> UnitPolHisDic { get { return m_UnitPolHisDic; } }

	/// <summary>
	/// UserPols : MonIdx와 MonPol(성급별 수치 목록).
	/// </summary>
	public void updateHis(Dictionary<string, object> _data)
	{
		//목록에 없는 성급은 굴린 수치가 없다
		for (int i = 1; i <= DefineClass.MAX_UNIT_EVOLUTION_NUM; i++)
			m_UnitPolHisDic[i] = new int[DefineClass.UnitPolishingStatNum];
		m_nMonIdx = JsonDecode.toInt(JsonKey.MonIdx, _data);
		if (!_data.ContainsKey(JsonKey.MonPol)) return;
		List<object> polList = JsonDecode.toList(JsonKey.MonPol, _data);
		for (int i = 0; i < polList.Count; i++)
		{
			List<object> values = polList[i] as List<object>;
			if (values == null) continue;
			int[] arr = new int[values.Count];
			for (int j = 0; j < values.Count; j++)
				arr[j] = Convert.ToInt32(values[j]);
			m_UnitPolHisDic[i + 1] = arr;
		}
	}
}
