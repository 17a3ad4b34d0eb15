/*
 * Loads unit models for a lobby room and places them at random spots under a given transform.
 * Lobby units come as unit IDs and load as soon as set_LobbyUnit is called; Evdafen units come as
 * UnitData and load only when load_EvdafenUnit is called after set_EvdafenUnit. Each coroutine
 * requests one asset per frame, and unitLoadComDel builds the unit, adds a UIUnit_EvdafenControl
 * and records both. Release destroys the units, frees every requested asset and resets the load
 * counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyRoomUnitCon : MonoBehaviour
{
    List<string> m_AssetNameList = new List<string>();

    List<GameObject> m_UnitObjList = new List<GameObject>();
	List<UIUnit_EvdafenControl> m_UIUnit_EvdafenControlList = new List<UIUnit_EvdafenControl>();

    private const float m_MinX = -185;
	private const float m_MaxX = 185;
	private const float m_MinY = 0;
	private const float m_MaxY = 0;
    private const float addZ = -100f;

    /// <summary>
    /// Set when the coroutine has requested every asset; unitLoadComDel may still be pending for
    /// some of them.
    /// </summary>
    private bool m_bLoadCom = false;
    public bool bLoadCom { get { return m_bLoadCom; } }

    /// <summary>
    /// Index of the next list entry to request; shared by both coroutines and reset only in
    /// Release.
    /// </summary>
    private int m_nLoadCnt = 0;
    private bool m_bLock = false;
	List<UnitData> m_EvdafenUnitList;
	public List<UnitData> evdafenUnitList { get{ return m_EvdafenUnitList; } }

    private List<int> m_LobbyUnitList;
    private Transform m_UnitTr;

    public List<GameObject> unitObjList { get { return m_UnitObjList; } }
	public List<UIUnit_EvdafenControl> uiUnitEvdafenConList { get { return m_UIUnit_EvdafenControlList; } }

    public List<int> lobbyUnitList { get { return m_LobbyUnitList; } }

    public void set_DieAll()
    {
        for (int i = 0; i < uiUnitEvdafenConList.Count; i++)
        {
            // Null checks skip controls whose unit was destroyed, which Unity reports as null.
            if (uiUnitEvdafenConList[i] != null)
            {
                uiUnitEvdafenConList[i].set_Die();
            }
        }
    }

    public void set_LobbyUnit(List<int> _lobbyUnitList, Transform _tr)
    {
        m_LobbyUnitList = _lobbyUnitList;
        m_UnitTr = _tr;
        Load_LobbyUnit();
    }

    public void set_EvdafenUnit(List<UnitData> _evdafenUnitList, Transform _tr)
    {
        m_EvdafenUnitList = _evdafenUnitList;
        m_UnitTr = _tr;
    }



    public void reset_Ani()
    {
        for (int i = 0; i < uiUnitEvdafenConList.Count; i++)
        {
            if (uiUnitEvdafenConList[i] != null)
            {
                uiUnitEvdafenConList[i].set_AllRandState();
            }
        }
    }

    public void Load_LobbyUnit()
    {
        StartCoroutine(make_UIUnit(lobbyUnitList));
    }

    public void load_EvdafenUnit()
    {
        StartCoroutine(make_UIUnit(evdafenUnitList));
    }

    IEnumerator make_UIUnit(List<int> _lobbyUnitList)
    {
        if (_lobbyUnitList != null)
        {
            while (_lobbyUnitList.Count > m_nLoadCnt)
            {
                // An ID of 0 is skipped without loading anything.
                if (_lobbyUnitList[m_nLoadCnt] == 0)
                {
                    m_nLoadCnt++;
                }
                else
                {
                    m_AssetNameList.Add(UserMain.instance.get_UnitData(_lobbyUnitList[m_nLoadCnt]).assetID.ToString());
                    AssetManager.instance.LoadUnit(m_AssetNameList[m_AssetNameList.Count - 1], unitLoadComDel);
                    m_nLoadCnt++;
                }
                // Yielding spreads the requests over frames, one list entry per frame.
                yield return null;
            }
        }

        m_bLoadCom = true;
    }

    IEnumerator make_UIUnit(List<UnitData> _evdafenUnitList)
    {
		
        if (_evdafenUnitList != null)
        {
            while (_evdafenUnitList.Count > m_nLoadCnt)
            {
                m_AssetNameList.Add(_evdafenUnitList[m_nLoadCnt].assetID.ToString());
                AssetManager.instance.LoadUnit(m_AssetNameList[m_nLoadCnt], unitLoadComDel);
                m_nLoadCnt++;
                yield return null;
            }
        }
        m_bLoadCom = true;
    }

    private Vector3 get_Pos(int _index)
    {
        float x = UnityEngine.Random.Range(m_MinX, m_MaxX);
        float y = UnityEngine.Random.Range(m_MinY, m_MaxY);
		
		// Each later unit sits 100 further toward negative z: index 0 gives z -100, index 2 gives
		// -300. y is always 0 since both bounds are 0.
		float z = addZ*_index+addZ;

        return new Vector3(x, y, z);
    }

	
	void unitLoadComDel( string _name )
    {
		
        UnityEngine.Object prefab = AssetManager.instance.getAssetPrefab(_name);

        // 에셋이 없나 봅니다.
        if (prefab == null)
        {
            // A missing prefab frees the asset and builds no unit, so m_UnitObjList and the
            // control list skip it.
            AssetManager.instance.ReleaseAsset(_name);
            return;
        }

		
		// The position uses the count of units built so far, so depth follows callback order
		// rather than list order.
		GameObject siheUnit = UnitManager.instance.make_GUIUnit( _name,
                get_Pos(m_UnitObjList.Count),
                new Vector3(0, 0f, 0),
                m_UnitTr, TextData.GUILayer, false , SkinQuality.Bone1);

        m_UnitObjList.Add(siheUnit);

		siheUnit.transform.localScale = Vector3.one*58f;

		UIUnit_EvdafenControl t_UIUnit_EvdafenControl = siheUnit.AddComponent<UIUnit_EvdafenControl>();
		t_UIUnit_EvdafenControl.set_UIEvdafenUnit( siheUnit, m_MinX, m_MaxX, true );
	
		uiUnitEvdafenConList.Add(t_UIUnit_EvdafenControl);
	}

    public void Release()
    {
        for (int i = 0; i < unitObjList.Count; i++)
        {
            GameObject.Destroy(unitObjList[i].gameObject);
        }

        for (int i = 0; i < m_AssetNameList.Count; i++)
        {
            AssetManager.instance.ReleaseAsset(m_AssetNameList[i]);
        }

        unitObjList.Clear();
        m_AssetNameList.Clear();

        // Resetting the counter lets the next load start again from the first entry.
        m_nLoadCnt = 0;
        m_bLoadCom = false;
    }
}
