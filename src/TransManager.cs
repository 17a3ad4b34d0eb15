/*
 * Creates one manager on first access, kept across scene loads, that owns every tween. Get keeps
 * one TransObj per GameObject in each of two maps, local and world, so each object has at most one
 * tween per kind and coordinate space. Trans.set adds a tween to the run list. Update steps a copy
 * of that list each frame, drops tweens whose update returns false, and then removes map entries
 * for destroyed objects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 트윈(Trans)을 매 프레임 진행하는 관리자. 오브젝트마다 로컬/월드 좌표 묶음(TransObj)을 하나씩 둔다.
/// </summary>
public class TransManager : MonoBehaviour
{
	/// <summary>
	/// 한 오브젝트의 크기, 위치, 회전 트윈.
	/// </summary>
	public class TransObj
	{
		public Trans Scale;
		public Trans position;
		public Trans Rotation;

		public TransObj(GameObject _obj, bool _bLocal)
		{
			Scale = new Trans(_obj, Trans.TransKind.Scale, _bLocal);
			position = new Trans(_obj, Trans.TransKind.Position, _bLocal);
			Rotation = new Trans(_obj, Trans.TransKind.Rotation, _bLocal);
		}
	}

	private static TransManager m_instance = null;
	public static TransManager instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("TransManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<TransManager>();
			}
			return m_instance;
		}
	}

	private Dictionary<GameObject, TransObj> m_LocalDic = new Dictionary<GameObject, TransObj>();
	private Dictionary<GameObject, TransObj> m_WorldDic = new Dictionary<GameObject, TransObj>();
	private List<Trans> m_RunList = new List<Trans>();
	/// <summary>
	/// A snapshot of m_RunList, so a tween added or removed by a callback during the loop does not
	/// disturb the index walk.
	/// </summary>
	private List<Trans> m_UpdateList = new List<Trans>();

	public TransObj Get(GameObject _obj, bool _bLocal)
	{
		Dictionary<GameObject, TransObj> dic = _bLocal ? m_LocalDic : m_WorldDic;
		TransObj transObj;
		if (!dic.TryGetValue(_obj, out transObj))
		{
			transObj = new TransObj(_obj, _bLocal);
			dic.Add(_obj, transObj);
		}
		return transObj;
	}

	public void addTrans(Trans _trans)
	{
		if (!m_RunList.Contains(_trans))
		{
			m_RunList.Add(_trans);
		}
	}

	void Update()
	{
		if (m_RunList.Count == 0) return;

		m_UpdateList.Clear();
		m_UpdateList.AddRange(m_RunList);
		for (int i = 0; i < m_UpdateList.Count; i++)
		{
			if (!m_UpdateList[i].update(Time.deltaTime))
			{
				m_RunList.Remove(m_UpdateList[i]);
			}
		}

		removeDestroyed(m_LocalDic);
		removeDestroyed(m_WorldDic);
	}

	private List<GameObject> m_RemoveList = new List<GameObject>();
	void removeDestroyed(Dictionary<GameObject, TransObj> _dic)
	{
		m_RemoveList.Clear();
		foreach (GameObject obj in _dic.Keys)
		{
			// Unity's overloaded equality makes a destroyed object equal null while it is still a
			// key. Keys are collected first because a dictionary cannot be changed while it is
			// being enumerated.
			if (obj == null) m_RemoveList.Add(obj);
		}
		for (int i = 0; i < m_RemoveList.Count; i++)
		{
			_dic.Remove(m_RemoveList[i]);
		}
	}
}
