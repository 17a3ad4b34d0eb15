using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_IPHONE && !UNITY_EDITOR
using UnityEngine.iOS;
#endif
using MiniJSON;


public class UI_Challenge7EventRH : UIBase {
    public UnityEngine.Transform[] m_ArrTr;

    public tk2dUIItem m_BackBtn;
    int m_nMaxListNum = 7;
    List<Challenge7ListItemRH> m_ChallengeList = new List<Challenge7ListItemRH>();

    int m_nRewardIndex = -1;

    public override void BringIn() {
        base.BringIn();

        if( false == m_bInit) {
            m_bInit = true;

            m_BackBtn.OnClick += UIManager.instance.TouchBackUIBtn;

            init();
        }
    }

    public override void backPopUp() {
        base.backPopUp();
        Release();
    }

    void Release() {
        for(int i = 0; i < m_ChallengeList.Count; i++) {
            m_ChallengeList[i].Release();
        }
    }

    void init() {
        List<MissionData> missionList = MissionManager.instance.get_MissionList(MissionType.Challenge7);

        Challenge7ListItemRH listItem = null;
        GameObject obj;
        UnityEngine.Object preObj = UnityEngine.Resources.Load("UI_RH/EventUI/Challenge7ListItem");
        for(int i=0; i<missionList.Count; ++i) {
            if( i >= m_nMaxListNum) {
                Debug.LogError("Over List");
                break;
            }
            obj = UnityEngine.Object.Instantiate(preObj) as GameObject;
            obj.transform.parent = m_ArrTr[i];
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            listItem = obj.GetComponent<Challenge7ListItemRH>();
            listItem.set_ListItem(missionList[i], i, (m_nMaxListNum - 1) == i, Click_ListItem);

            m_ChallengeList.Add(listItem);
        }

        update_ListItem();
    }

    void Click_ListItem(int _index) {
        if( m_nRewardIndex == _index) {
            NetManager.instance.GetMissionReward(m_ChallengeList[_index].missionData.idx, reciveMissionReward, null);
        }
    }

    void reciveMissionReward(Dictionary<string, object> _pData) {
        SoundManager.instance.playFxSound(SoundIndex.Menu_buy);

        m_ChallengeList[m_nRewardIndex].missionData.sta = MissionSta.Complete;
        MissionManager.instance.updateChallengeDay();

        MoneyType moneyType = (MoneyType)(JsonDecode.toInt(JsonKey.ItTp, _pData));
        int itemIdx = JsonDecode.toInt(JsonKey.ItIdx, _pData);
        int itemHaveNum = JsonDecode.toInt(JsonKey.ItNum, _pData);
        long getItemNum = itemHaveNum - UserMain.instance.get_ItemCount(moneyType, itemIdx);
        bool bUnitMat = UserMain.instance.updateSeverPoint(moneyType, itemIdx, itemHaveNum);

        GetItemData gData = new GetItemData(moneyType, itemIdx, getItemNum);
        UIManager.instance.make_GetItemPopup(gData);

        int playerExp = JsonDecode.toInt(JsonKey.UserExp, _pData);
        int playerLv = JsonDecode.toInt(JsonKey.UserLv, _pData);

        int wtbell = JsonDecode.toInt(JsonKey.WtBell, _pData);
        GameData.PreTeamWtBell = (int)UserMain.instance.playerPoint(MoneyType.WtBell);
        UserMain.instance.updateSeverPoint(MoneyType.WtBell, wtbell);

        UserMain.instance.updatePlayerLvExp(playerLv, playerExp);

        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);

        if(true == bUnitMat) {
            UserMain.instance.check_ActiveActionAllUnit();
        }

        update_ListItem();
    }

    void update_ListItem() {
        List<MissionData> missionList = MissionManager.instance.get_MissionList(MissionType.Challenge7);

        m_nRewardIndex = -1;
        for(int i=0; i<missionList.Count; ++i) {
            if( missionList[i].sta == MissionSta.Clear) {
                m_nRewardIndex = i;
                break;
            }
        }

        for(int i=0; i<m_ChallengeList.Count; ++i) {
            m_ChallengeList[i].update_MissionState(m_nRewardIndex);
        }
    }
}
