using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 실시간 레이드 방 정보 : 방 상태, 참가 유저, 내 자리, 방장, 선택한 레이드, 보스, 결과.
/// 방 정보는 소켓(NetSockets)이 채우고, 전투가 시작될 때 init_RealRaid 로 전투값을 준비한다.
/// </summary>
public class RaidManager
{
	static RaidManager m_pInstance = null;
	public static RaidManager instance
	{
		get
		{
			if (m_pInstance == null)
				m_pInstance = new RaidManager();
			return m_pInstance;
		}
	}

	public const int MAX_ROOM_USER = 5;
	//방 전체 보스 체력 = 보스 체력 * 참가 인원
	public const int BOSS_LEVEL = 1;

	public RoomState roomState = RoomState.NONE;
	public RaidUserData[] RoomUser = new RaidUserData[MAX_ROOM_USER];
	public int MyUnitIndex = 0;
	public int RoomMasterIdx = 0;
	public int ConnectCount = 0;
	public int MaxUserCnt = MAX_ROOM_USER;

	public int RaidStageIndex = 0;
	public int RaidUnitTableID = 0;
	public int BossMaxHp = 0;

	/// <summary>
	/// 레이드 스테이지 행 : 실시간 레이드 던전에서 그 레이드 월드의 첫 스테이지가 맵과 보스를 가진다.
	/// </summary>
	private StageTableData raidStageTable
	{
		get
		{
			RealRaidTableData raid = TableDataManager.instance.get_RealRaidTableData(RaidStageIndex);
			return TableDataManager.instance.get_StageTableData(new StageData(DungeonType.RealRaid, raid.worldNum, 1).stageIndex);
		}
	}
	public int MapTableID { get { return raidStageTable.mapID; } }
	public int BossTableID { get { return raidStageTable.bossMonIndex; } }

	public int myDamage = 0;
	public RaidResult result = RaidResult.NONE;
	public System.Random raidRandom = new System.Random(0);

	/// <summary>
	/// 전투 시작 : 데미지, 결과를 비우고 모든 유저가 같은 순서의 난수를 쓰도록 레이드 번호로 난수를 시작한다.
	/// 보스 체력은 보스 유닛 체력에 참가 인원을 곱한 값.
	/// </summary>
	public void init_RealRaid()
	{
		myDamage = 0;
		result = RaidResult.NONE;
		raidRandom = new System.Random(RaidStageIndex);

		int nUserCnt = 0;
		for (int i = 0; i < RoomUser.Length; i++)
		{
			if (RoomUser[i] != null)
				nUserCnt++;
		}
		if (nUserCnt < 1) nUserCnt = 1;

		if (BossTableID > 0)
		{
			UnitData bossData = new UnitData(BossTableID, 1, BOSS_LEVEL, 0);
			BossMaxHp = bossData.maxHp * nUserCnt;
			bossData.setRaidBossHP(BossMaxHp);
			BattleManager.instance.realRaidBossUnitData = bossData;
		}
	}

}
