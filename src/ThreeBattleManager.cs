using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 삼국(3:3 실시간) 대전 : 상대 정보, 팀별 진영, 성(타워), 유닛 네트워크 키, 결과.
/// 상대가 AI(aiEnemy)면 상대 유닛도 이 기기에서 움직인다.
/// </summary>
public class ThreeBattleManager
{
	static ThreeBattleManager m_pInstance = null;
	public static ThreeBattleManager instance
	{
		get
		{
			if (m_pInstance == null)
				m_pInstance = new ThreeBattleManager();
			return m_pInstance;
		}
	}

	//일반 유닛 키 0~31, 소환수와 복제 유닛 키는 32부터
	public const int SUMMON_UNIT_KEY = 32;

	public DateTime BattleStartTime;
	public bool FriendlyMatch = false;
	public bool JoinPvp = false;
	public bool aiEnemy = true;
	public bool isHome = true;

	public RankUserData battleEnemyUser = null;
	public RankUserData myRankData = null;

	public List<UnitData> myTowerList = new List<UnitData>();
	public List<UnitData> enemyTowerList = new List<UnitData>();
	public ComponentController myMainTower = null;
	public ComponentController enemyMainTower = null;
	List<ComponentController> m_MyTowerConList = new List<ComponentController>();
	List<ComponentController> m_EnemyTowerConList = new List<ComponentController>();

	public BattleResult pvpResult = BattleResult.None;
	public Dictionary<string, object> pvpResultDic = null;

	int[] m_nNetUnitKey = new int[(int)TeamType.Max];
	int[] m_nNetSummonKey = new int[(int)TeamType.Max];
	float m_fFriendOutCheckTime = 0f;

	int teamIdx(TeamType _team)
	{
		return _team == TeamType.Hero ? (int)TeamType.Hero : (int)TeamType.Monster;
	}

	/// <summary>
	/// 홈(먼저 들어온 쪽)이면 내 팀이 파랑 진영.
	/// </summary>
	public TeamZone teamZone(TeamType _team)
	{
		bool bMyTeam = _team == TeamType.Hero;
		return (bMyTeam == isHome) ? TeamZone.Blue : TeamZone.Red;
	}

	/// <summary>
	/// 팀별로 순서대로 키를 준다(0부터).
	/// </summary>
	public int getNetUnitKey(TeamType _team)
	{
		return m_nNetUnitKey[teamIdx(_team)]++;
	}

	public int getNetSummonUnitKey(TeamType _team)
	{
		return SUMMON_UNIT_KEY + m_nNetSummonKey[teamIdx(_team)]++;
	}

	/// <summary>
	/// 다음에 만들어질 소환 유닛 키. 이보다 크거나 같은 키의 패킷은 새 소환수다.
	/// </summary>
	public int NowTeamSummonUnitKey(TeamType _team)
	{
		return SUMMON_UNIT_KEY + m_nNetSummonKey[teamIdx(_team)];
	}

	/// <summary>
	/// 0번 타워가 본진(메인 타워).
	/// </summary>
	public void addTower(TeamType _team, int _index, ComponentController _con)
	{
		List<ComponentController> list = (_team == TeamType.Hero) ? m_MyTowerConList : m_EnemyTowerConList;
		list.Add(_con);
		if (_index == 0)
		{
			if (_team == TeamType.Hero) myMainTower = _con;
			else enemyMainTower = _con;
		}
	}

	/// <summary>
	/// 본진은 그 팀의 다른 타워가 하나라도 살아 있으면 무적.
	/// </summary>
	public bool check_Unbeatable(TeamType _team)
	{
		List<ComponentController> list = (_team == TeamType.Hero) ? m_MyTowerConList : m_EnemyTowerConList;
		ComponentController main = (_team == TeamType.Hero) ? myMainTower : enemyMainTower;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i] != main && list[i].check_UnitLive())
				return true;
		}
		return false;
	}

	/// <summary>
	/// 로딩이 끝났다 : AI 상대면 바로 시작, 실제 유저면 서버에 알리고 상대를 기다린다.
	/// </summary>
	public void checkPvpLoadEnd()
	{
		if (aiEnemy)
			startBattle();
		else
			NetSockets.instance.SendLoadingEnd(NETKIND.PVP_MATCH_LOADEND);
	}

	/// <summary>
	/// 입장 화면 카운트다운이 끝나면 맵과 유닛을 읽기 시작하고, 로딩이 끝난 뒤 다시 불리면 전투를 시작한다.
	/// </summary>
	public void startBattle()
	{
		BattleStartTime = TimeManager.instance.Now;
		if (BattleManager.instance.battleState == BattleState.WaitThreeBattleLoadCom || BattleManager.instance.battleState == BattleState.InitThreeBattle)
		{
			BattleManager.instance.set_BattleState(BattleState.ThreeBattle);
			return;
		}

		pvpResult = BattleResult.None;
		pvpResultDic = null;
		UIManager.instance.save_UI();
		UIManager.instance.showLoading(true);
		UIManager.instance.hide_BotBtn(true);
		UIManager.instance.release_AllUI();
		Main.instance.set_State(MainState.LoadThreeUserBattle);
	}

	/// <summary>
	/// 서버가 정한 결과(1 승, 0 패, 2 무)와 보상 데이터로 결과 화면을 연다. 전투 중에 한 번만 받는다.
	/// </summary>
	public void setPvpResult(int _result, Dictionary<string, object> _data)
	{
		if (BattleManager.instance.battleState != BattleState.ThreeBattle)
			return;

		pvpResult = (_result == 1) ? BattleResult.Win : ((_result == 2) ? BattleResult.Draw : BattleResult.Lose);
		pvpResultDic = _data;
		BattleManager.instance.set_BattleResult(pvpResult);
		BattleManager.instance.set_BattleState(BattleState.ThreeBattleResult);
	}

	/// <summary>
	/// 전투 정보 정리(다음 대전 준비).
	/// </summary>
	public void endBattle()
	{
		JoinPvp = false;
		battleEnemyUser = null;
		for (int i = 0; i < m_nNetUnitKey.Length; i++)
		{
			m_nNetUnitKey[i] = 0;
			m_nNetSummonKey[i] = 0;
		}
		m_MyTowerConList.Clear();
		m_EnemyTowerConList.Clear();
		myMainTower = null;
		enemyMainTower = null;
	}

	/// <summary>
	/// 친구 대전 대기 중 상대가 나갔는지 2초마다 확인한다(상대 정보가 없으면 대기 취소).
	/// </summary>
	public void UpdateFriendMatchOutCheck()
	{
		if (!FriendlyMatch) return;
		m_fFriendOutCheckTime += Time.deltaTime;
		if (m_fFriendOutCheckTime < 2f) return;
		m_fFriendOutCheckTime = 0f;
		if (battleEnemyUser != null && battleEnemyUser.UserID == 0)
			battleEnemyUser = null;
	}
}
