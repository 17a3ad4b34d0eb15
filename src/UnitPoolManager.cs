/*
 * Gathers unit asset IDs for a battle, loads each one through AssetManager, and hands out
 * GameObjects from per-asset free lists, instantiating a new one only when none is left. The
 * expected order is init_UnitAsset, makePool for each asset, loadUnitAsset, then waiting for
 * loadComplete before calling getUnit. releaseUnit returns objects to the free lists, and
 * releasePool destroys all of them and frees the loaded assets. m_LoadedSet is not cleared by
 * init_UnitAsset, so an asset is loaded at most once until releasePool.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 전투 유닛 오브젝트 풀. 전투에 나올 유닛 에셋(assetID)을 모아 AssetManager 로 읽고,
/// 유닛을 만들 때 쉬고 있는 오브젝트를 다시 쓴다. 돌려받은 오브젝트는 처음 크기로 되돌린다.
/// </summary>
public class UnitPoolManager
{
	static UnitPoolManager m_pInstance = null;
	public static UnitPoolManager instance
	{
		get
		{
			if (m_pInstance == null)
				m_pInstance = new UnitPoolManager();
			return m_pInstance;
		}
	}

	class PoolObj
	{
		public GameObject obj;
		public Vector3 oriScale;
		public int assetID;
	}

	List<int> m_AssetList = new List<int>();
	HashSet<int> m_LoadedSet = new HashSet<int>();
	/// <summary>
	/// Counts load requests that have not yet called back. loadComplete becomes true only after
	/// loadUnitAsset sets m_bLoadStart and this count drops to zero or below.
	/// </summary>
	int m_nLoadingCount = 0;
	bool m_bLoadStart = false;

	/// <summary>
	/// Free objects are keyed by asset ID. The in-use map is keyed by the object itself, which lets
	/// releaseUnit recover the object's asset ID and original scale.
	/// </summary>
	Dictionary<int, List<PoolObj>> m_FreePool = new Dictionary<int, List<PoolObj>>();
	Dictionary<GameObject, PoolObj> m_UsePool = new Dictionary<GameObject, PoolObj>();

	/// <summary>
	/// 모은 에셋을 모두 읽었는지.
	/// </summary>
	public bool loadComplete { get { return m_bLoadStart && m_nLoadingCount <= 0; } }

	public void init_UnitAsset()
	{
		m_AssetList.Clear();
		m_nLoadingCount = 0;
		m_bLoadStart = false;
	}

	public void makePool(int _assetID)
	{
		// IDs of zero or below are ignored, and the list keeps each ID only once.
		if (_assetID <= 0) return;
		if (!m_AssetList.Contains(_assetID))
			m_AssetList.Add(_assetID);
	}

	public void loadUnitAsset()
	{
		m_bLoadStart = true;
		for (int i = 0; i < m_AssetList.Count; i++)
			load_Asset(m_AssetList[i]);
	}

	/// <summary>
	/// 전투 중에 필요해진 유닛(소환수 등) : 바로 읽는다.
	/// </summary>
	public void addDownloadUnitAsset(int _assetID)
	{
		makePool(_assetID);
		load_Asset(_assetID);
	}

	void load_Asset(int _assetID)
	{
		// Each asset is requested only once, so later calls, including those from
		// addDownloadUnitAsset, return here.
		if (_assetID <= 0 || m_LoadedSet.Contains(_assetID)) return;
		m_LoadedSet.Add(_assetID);
		m_nLoadingCount++;
		AssetManager.instance.LoadUnit(_assetID.ToString(), new assetLoadCompleteDel(loadCompleteAsset));
	}

	void loadCompleteAsset(string _name)
	{
		m_nLoadingCount--;
	}

	public GameObject getUnit(int _assetID)
	{
		PoolObj pObj = null;
		if (m_FreePool.ContainsKey(_assetID))
		{
			List<PoolObj> freeList = m_FreePool[_assetID];
			while (freeList.Count > 0 && pObj == null)
			{
				pObj = freeList[freeList.Count - 1];
				freeList.RemoveAt(freeList.Count - 1);
				// Entries whose object was destroyed elsewhere are dropped, and the next one is
				// tried, taking from the end of the list.
				if (pObj.obj == null) pObj = null;
			}
		}

		if (pObj == null)
		{
			Object prefab = AssetManager.instance.getAssetPrefab(_assetID.ToString());
			if (prefab == null)
			{
				Debug.LogError("UnitPoolManager getUnit no asset : " + _assetID);
				return null;
			}
			GameObject obj = Object.Instantiate(prefab) as GameObject;
			if (obj == null) return null;
			set_BlankUnitAttack(obj, _assetID);
			pObj = new PoolObj();
			pObj.obj = obj;
			pObj.oriScale = obj.transform.localScale;
			pObj.assetID = _assetID;
		}

		// Scale is reset on every hand-out, because callers may have resized a reused object.
		pObj.obj.transform.localScale = pObj.oriScale;
		pObj.obj.SetActive(true);
		m_UsePool[pObj.obj] = pObj;
		return pObj.obj;
	}

	// 빈 유닛 에셋이 갖는 동작 : 대기, 등장, 공격, 피격, 사망, 달리기, 승리, 넉백, 스킬 (각 1초)
	static readonly AniState[] BlankUnitAni = { AniState.IDLE, AniState.SPAWN, AniState.ATTACK, AniState.HIT, AniState.DIE,
		AniState.RUN, AniState.WIN, AniState.KnockDown, AniState.MainSkill };

	/// <summary>
	/// 그림 없는 빈 유닛 에셋은 동작과 공격 정보(UnitAttackData)도 비어 있다 : 기본 동작을 넣고, 유닛 테이블로
	/// 통상 공격(0번)과 스킬마다 하나씩 채운다. 공격 타이밍은 10 프레임.
	/// </summary>
	public void set_BlankUnitAttack(GameObject _obj, int _assetID)
	{
		UnitAttackData atkData = _obj.GetComponent<UnitAttackData>();
		// Runs only for assets that have a UnitAttackData component with an empty attack list, so
		// an asset with authored attacks is left as it is.
		if (atkData == null || atkData.m_pAtkDataList.Count > 0) return;
		Animation ani = _obj.GetComponentInChildren<Animation>();
		if (ani != null && ani.GetClipCount() == 0)
		{
			for (int i = 0; i < BlankUnitAni.Length; i++)
			{
				AnimationClip clip = new AnimationClip();
				clip.name = TextData.Unit_AniName[(int)BlankUnitAni[i]];
				ani.AddClip(clip, clip.name);
			}
		}
		UnitTableData table = null;
		foreach (UnitTableData t in TableDataManager.instance.Dic_UnitTable.Values)
		{
			if (t.assetID == _assetID) { table = t; break; }
		}
		// The normal attack is always added first, with ID 0 if no unit table row uses this asset
		// ID. Skills are added only when a row matches, and slots of 0 or less are skipped.
		atkData.m_pAtkDataList.Add(make_BlankAttack(_obj, table == null ? 0 : table.normalAttackID, AniState.ATTACK));
		if (table == null) return;
		for (int i = 0; i < table.aSkill.Length; i++)
		{
			if (table.aSkill[i] > 0)
				atkData.m_pAtkDataList.Add(make_BlankAttack(_obj, table.aSkill[i], AniState.MainSkill));
		}
	}

	AttackData make_BlankAttack(GameObject _obj, int _skillID, AniState _ani)
	{
		GameObject atkObj = new GameObject("AttackData_" + _skillID);
		atkObj.transform.parent = _obj.transform;
		AttackData atk = atkObj.AddComponent<AttackData>();
		atk.skillID = _skillID;
		atk.m_aniState = _ani;
		atk.attackFrame = 10f;
		atk.attackEffectName = string.Empty;
		atk.readyEffectName = string.Empty;
		atk.damageEffect = string.Empty;
		atk.FxFrame = new float[0];
		return atk;
	}

	public void releaseUnit(GameObject _obj)
	{
		if (_obj == null) return;
		// Objects that getUnit did not hand out are destroyed rather than pooled.
		if (!m_UsePool.ContainsKey(_obj))
		{
			Object.Destroy(_obj);
			return;
		}
		PoolObj pObj = m_UsePool[_obj];
		m_UsePool.Remove(_obj);
		_obj.SetActive(false);
		_obj.transform.localScale = pObj.oriScale;
		if (!m_FreePool.ContainsKey(pObj.assetID))
			m_FreePool.Add(pObj.assetID, new List<PoolObj>());
		m_FreePool[pObj.assetID].Add(pObj);
	}

	/// <summary>
	/// 전투 끝 : 풀의 오브젝트를 모두 지우고 읽은 에셋을 놓는다.
	/// </summary>
	public void releasePool()
	{
		foreach (List<PoolObj> list in m_FreePool.Values)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].obj != null)
					Object.Destroy(list[i].obj);
			}
		}
		m_FreePool.Clear();
		foreach (GameObject obj in m_UsePool.Keys)
		{
			if (obj != null)
				Object.Destroy(obj);
		}
		m_UsePool.Clear();

		// Only assets loaded through load_Asset are released. init_UnitAsset then clears the
		// gathered list and the loading state for the next battle.
		foreach (int assetID in m_LoadedSet)
			AssetManager.instance.ReleaseAsset(assetID.ToString());
		m_LoadedSet.Clear();
		init_UnitAsset();
	}
}
