/*
 * Binds one room of the town battle screen to a TownBattleData. The room is drawn as locked if the
 * required level for the town is above the defender's team level, and otherwise by the room's town
 * type. set_TownBattleRoom also hands the monsters and the player's heroes to TownBattleUnitCon.
 * The battle start, the state and the load status after that are all forwarded to that controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class TownBattleRoomObj : MonoBehaviour
{
    public TextLabel CenterTitleText;
    public tk2dSprite MakeIconImg;

    public TownBattleUnitCon m_TownBattleUnitCon;
    public Transform m_CenterTr;
    public GameObject m_TitleTextImg;
    public tk2dSprite m_RoomBackImg;
    public GameObject m_LockObj;
    public TextMesh m_LockLevelText;
    public TextMesh m_EnemyBattlePointText;
    public TextMesh m_MyBattlePointText;
    TownBattleData m_TownBattleData;

    

    public TownBattleData townBattleData { get { return m_TownBattleData; }}
    /// <summary>
    /// Forwarded so the caller can wait for all units to load before calling set_BattleData.
    /// </summary>
    public bool bLoadCom { get { return m_TownBattleUnitCon.bLoadCom; } }

    public void set_TownBattleRoom(TownBattleData _townBattleData)
    {
        m_TownBattleData = _townBattleData;
        CenterTitleText.text = TextData.FormatText(TextData.TownText[17], _townBattleData.townIndex);
        MakeIconImg.SetSprite(TownManager.get_TownTitleImgIconName(_townBattleData.townType));

        // Looks up the level limit using the defender's team level from townBattleUserData.
        TownLimitTableData limitData = TableDataManager.instance.get_TownLimitTableData((TownType)townBattleData.townIndex, 
            TownManager.instance.townBattleUserData.userTeamLevel);
        m_EnemyBattlePointText.text = townBattleData.enemyBattlePoint.ToString();
        m_MyBattlePointText.text = TownManager.instance.get_TownBattlePointForIndex(townBattleData.townIndex).ToString();
        // For example, with a limit of 20 and a team level of 15 the room is locked and shows
        // "20"; at level 20 or higher it is drawn normally.
        if (limitData.userLevel > TownManager.instance.townBattleUserData.userTeamLevel)
        {
            set_LockRoom(limitData.userLevel);
        }
        else
        {
            // Mercenary and Empty both get the plain backdrop with no title image; other types not
            // listed leave the backdrop unchanged.
            switch (townBattleData.townType)
            {
                case TownType.Mercenary:
                case TownType.Empty:
                    set_EmptyRoom();
                    break;
                case TownType.GoldMine:
                case TownType.ExpMine:
                case TownType.EquipEnchantMine:
                    set_Room(townBattleData.townType);
                    break;
            }
        }

        // Units are set up whether or not the room is locked.
        TownData tData = TownManager.instance.get_UserTownData(townBattleData.townIndex);
        List<UnitData> teamDataList = new List<UnitData>();
        for (int i = 0; i < tData.heroList.Count; ++i)
        {
            // A hero id of 0 marks an empty slot, so [12, 0, 7] gives two units.
            if (tData.heroList[i] != 0)
            {
                teamDataList.Add(UserMain.instance.get_UnitData(tData.heroList[i]));
            }
        }

        m_TownBattleUnitCon.set_TownUnit(townBattleData.monList, teamDataList, m_CenterTr);
    }

    public void Release()
    {
        m_TownBattleUnitCon.Release();
    }

    public void set_BattleData(float _startDelay)
    {
        // Passes the room's stored result and data along with the delay, so the outcome comes from
        // townBattleData and not from the controller.
        m_TownBattleUnitCon.set_BattleData(_startDelay, townBattleData.townResult, townBattleData);
    }

    public TownBattleRoomState get_TownBattleRoomState()
    {
        return m_TownBattleUnitCon.state;
    }

    public void set_NoneBattle()
    {
        m_TownBattleUnitCon.set_NoneBattle();
    }

    void set_LockRoom(int _limitLevel)
    {
        m_RoomBackImg.SetSprite(TownManager.get_TownLockImg());
        m_TitleTextImg.SetActive(false);
        m_LockObj.SetActive(true);
        m_LockLevelText.text = _limitLevel.ToString();
    }

    void set_EmptyRoom()
    {
        m_RoomBackImg.SetSprite(TownManager.get_TownRoomBackImgName(townBattleData.townType));
        m_TitleTextImg.SetActive(false);
        m_LockObj.SetActive(false);
    }

    void set_Room(TownType _type)
    {
        m_RoomBackImg.SetSprite(TownManager.get_TownRoomBackImgName(townBattleData.townType));
        m_TitleTextImg.SetActive(true);
        m_LockObj.SetActive(false);
    }
}
