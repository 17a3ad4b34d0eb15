using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 자주 나오는 이펙트(피격, 터치, 데미지 숫자 등)를 경로별로 모아 다시 쓴다.
/// 꺼진 오브젝트가 있으면 그것을 켜서 주고, 없으면 새로 만든다. Release 로 시간을 주면 그 뒤에 끈다.
/// </summary>
public class EffectPooling
{
	// 보상 받기 버튼 강조 UI 이펙트
	public static string hero_ui_03 = "hero_ui_03";

	class ReleaseData
	{
		public GameObject obj;
		public float time;
	}

	private Dictionary<string, List<GameObject>> m_PoolDic = new Dictionary<string, List<GameObject>>();
	private List<ReleaseData> m_ReleaseList = new List<ReleaseData>();

	public GameObject Get(string _path)
	{
		List<GameObject> list;
		if (!m_PoolDic.TryGetValue(_path, out list))
		{
			list = new List<GameObject>();
			m_PoolDic.Add(_path, list);
		}

		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i] == null)
			{
				list.RemoveAt(i);
			}
			else if (!list[i].activeSelf)
			{
				list[i].SetActive(true);
				return list[i];
			}
		}

		Object prefab = EffectManager.instance.getEffect(_path);
		if (prefab == null) return null;

		GameObject obj = Object.Instantiate(prefab) as GameObject;
		if (obj != null) list.Add(obj);
		return obj;
	}

	// _time 초 뒤에 꺼서 다시 쓸 수 있게 한다.
	public void Release(GameObject _obj, float _time)
	{
		if (_obj == null) return;
		ReleaseData data = new ReleaseData();
		data.obj = _obj;
		data.time = _time;
		m_ReleaseList.Add(data);
	}

	public void Update(float _deltaTime)
	{
		for (int i = m_ReleaseList.Count - 1; i >= 0; i--)
		{
			m_ReleaseList[i].time -= _deltaTime;
			if (m_ReleaseList[i].time <= 0f)
			{
				if (m_ReleaseList[i].obj != null)
				{
					m_ReleaseList[i].obj.transform.parent = null;
					m_ReleaseList[i].obj.SetActive(false);
				}
				m_ReleaseList.RemoveAt(i);
			}
		}
	}

	public void Clear()
	{
		foreach (List<GameObject> list in m_PoolDic.Values)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null) Object.Destroy(list[i]);
			}
		}
		m_PoolDic.Clear();
		m_ReleaseList.Clear();
	}
}
