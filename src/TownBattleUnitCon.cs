using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The units of one plunder room: the defender's heroes stand on the left, the player's heroes are
/// summoned from the right, both fight, and the losing side falls. The room's state follows the
/// fight so the battle screen can tell when every room is done.
/// </summary>
public class TownBattleUnitCon : MonoBehaviour
{
	const float SUMMON_TERM = 0.3f;		// 영웅 등장 간격
	const float SUMMON_TIME = 1f;		// 등장 이동 시간
	const float BATTLE_TIME = 3f;		// 전투 시간
	const float RESULT_TIME = 1.5f;		// 결과 연출 시간
	const float UNIT_SCALE = 58f;
	const float MIN_X = 20f;
	const float MAX_X = 185f;
	const float ADD_Z = -100f;

	private List<string> m_AssetNameList = new List<string>();
	private List<UIUnit_TownBattleControl> m_EnemyConList = new List<UIUnit_TownBattleControl>();
	private List<UIUnit_TownBattleControl> m_HeroConList = new List<UIUnit_TownBattleControl>();
	private List<GameObject> m_UnitObjList = new List<GameObject>();

	private Transform m_UnitTr;
	private int m_nLoadCnt = 0;
	private int m_nLoadReq = 0;
	private bool m_bLoadCom = false;

	private TownBattleRoomState m_State = TownBattleRoomState.None;
	private TownBattleResult m_Result = TownBattleResult.None;
	private float m_fRunTime = 0f;
	private float m_fStateTime = 0f;

	public bool bLoadCom { get { return m_bLoadCom; } }
	public TownBattleRoomState state { get { return m_State; } }

	/// <summary>
	/// Loads the defender's heroes (unit table ids, 0 for an empty slot) and the player's team.
	/// </summary>
	public void set_TownUnit(List<int> _enemyList, List<UnitData> _heroList, Transform _tr)
	{
		Release();
		m_UnitTr = _tr;
		m_State = TownBattleRoomState.Init;
		StartCoroutine(load_Unit(_enemyList, _heroList));
	}

	IEnumerator load_Unit(List<int> _enemyList, List<UnitData> _heroList)
	{
		for (int i = 0; i < _enemyList.Count; i++)
		{
			if (_enemyList[i] == 0) continue;
			UnitData enemy = new UnitData(_enemyList[i], 1, 0, false);
			load_OneUnit(enemy, false);
			yield return null;
		}
		for (int i = 0; i < _heroList.Count; i++)
		{
			if (_heroList[i] == null) continue;
			load_OneUnit(_heroList[i], true);
			yield return null;
		}

		while (m_nLoadCnt < m_nLoadReq)
			yield return null;

		m_bLoadCom = true;
		if (m_State == TownBattleRoomState.Init)
			m_State = TownBattleRoomState.WaitStart;
	}

	void load_OneUnit(UnitData _data, bool _bHero)
	{
		string assetName = _data.assetID.ToString();
		m_AssetNameList.Add(assetName);
		m_nLoadReq++;
		AssetManager.instance.LoadUnit(assetName, (string _name) => unitLoadComDel(_name, _data, _bHero));
	}

	void unitLoadComDel(string _name, UnitData _data, bool _bHero)
	{
		m_nLoadCnt++;

		Object prefab = AssetManager.instance.getAssetPrefab(_name);
		if (prefab == null) return;

		List<UIUnit_TownBattleControl> conList = _bHero ? m_HeroConList : m_EnemyConList;
		Vector3 pos = get_Pos(conList.Count, _bHero);

		GameObject unit = UnitManager.instance.make_GUIUnit(_name, pos, Vector3.zero, m_UnitTr, TextData.GUILayer, false, SkinQuality.Bone1);
		unit.transform.localScale = Vector3.one * UNIT_SCALE;
		m_UnitObjList.Add(unit);

		UIUnit_TownBattleControl con = unit.AddComponent<UIUnit_TownBattleControl>();
		con.set_UITownBattleUnit(unit, _data);
		con.set_UnitPos(pos);
		if (_bHero)
		{
			con.set_ActiveObj(false);
			con.set_State(TownBattleMonState.WaitStart);
		}
		else
		{
			con.set_State(TownBattleMonState.IdleRight);
		}
		conList.Add(con);
	}

	/// <summary>
	/// Defenders stand on the left half, the player's heroes on the right half, each further one a
	/// step deeper.
	/// </summary>
	Vector3 get_Pos(int _index, bool _bHero)
	{
		float x = Random.Range(MIN_X, MAX_X);
		return new Vector3(_bHero ? x : -x, 0f, ADD_Z * _index + ADD_Z);
	}

	/// <summary>
	/// Starts the room's fight after _startDelay seconds; _result is the player's result in it.
	/// </summary>
	public void set_BattleData(float _startDelay, TownBattleResult _result, TownBattleData _data)
	{
		m_Result = _result;
		m_fRunTime = 0f;

		for (int i = 0; i < m_HeroConList.Count; i++)
			m_HeroConList[i].set_State(TownBattleMonState.WaitSummon, _startDelay + SUMMON_TERM * i);

		m_fStateTime = _startDelay + SUMMON_TERM * m_HeroConList.Count + SUMMON_TIME;
		m_State = TownBattleRoomState.MakeHero;
	}

	/// <summary>
	/// A room without a fight (locked or empty) is done at once.
	/// </summary>
	public void set_NoneBattle()
	{
		m_State = TownBattleRoomState.End;
	}

	void Update()
	{
		if (m_State != TownBattleRoomState.MakeHero && m_State != TownBattleRoomState.Battle
			&& m_State != TownBattleRoomState.Win && m_State != TownBattleRoomState.Lose)
			return;

		m_fRunTime += Time.deltaTime;
		if (m_fRunTime < m_fStateTime) return;

		switch (m_State)
		{
			case TownBattleRoomState.MakeHero:
				start_Battle();
				break;
			case TownBattleRoomState.Battle:
				m_State = m_Result == TownBattleResult.Win ? TownBattleRoomState.Win : TownBattleRoomState.Lose;
				m_fStateTime += RESULT_TIME;
				break;
			case TownBattleRoomState.Win:
			case TownBattleRoomState.Lose:
				m_State = TownBattleRoomState.End;
				break;
		}
	}

	/// <summary>
	/// The losing side falls at a random moment of the fight; the winners cheer at its end.
	/// </summary>
	void start_Battle()
	{
		bool bHeroWin = m_Result == TownBattleResult.Win;
		for (int i = 0; i < m_HeroConList.Count; i++)
			m_HeroConList[i].set_State(TownBattleMonState.Battle, BATTLE_TIME, bHeroWin ? BATTLE_TIME + 1f : Random.Range(BATTLE_TIME * 0.5f, BATTLE_TIME));
		for (int i = 0; i < m_EnemyConList.Count; i++)
			m_EnemyConList[i].set_State(TownBattleMonState.Battle, BATTLE_TIME, bHeroWin ? Random.Range(BATTLE_TIME * 0.5f, BATTLE_TIME) : BATTLE_TIME + 1f);

		m_State = TownBattleRoomState.Battle;
		m_fStateTime = m_fRunTime + BATTLE_TIME;
	}

	public void Release()
	{
		StopAllCoroutines();
		for (int i = 0; i < m_UnitObjList.Count; i++)
		{
			if (m_UnitObjList[i] != null)
				Destroy(m_UnitObjList[i]);
		}
		for (int i = 0; i < m_AssetNameList.Count; i++)
			AssetManager.instance.ReleaseAsset(m_AssetNameList[i]);

		m_UnitObjList.Clear();
		m_AssetNameList.Clear();
		m_HeroConList.Clear();
		m_EnemyConList.Clear();
		m_nLoadCnt = 0;
		m_nLoadReq = 0;
		m_bLoadCom = false;
		m_State = TownBattleRoomState.None;
	}
}
