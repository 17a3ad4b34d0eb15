/*
 * Result screen for a rank battle, picked as win or lose by uiInfoType. BringIn fills everything
 * in one pass: the outcome text, a rebuilt row of party icons, the rank line, optional popups, and
 * an action-point reward icon. The rank figures come from RankBattleManager, which must already
 * hold the rank from before the battle and the current rank. The OK button releases the battle and
 * moves Main to the end-game state. backPopUp releases the icons created here.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvpResult_Clear : UIBase 
{
    public tk2dSprite m_resultSprite;
    public GameObject[] m_winShowObjs;
	public TextMesh m_getExp;
    public tk2dSprite m_rankPointSprite;

	public Transform 	m_UnitListTr;
    public Transform    m_DropItemTr;
	public tk2dUIItem	m_Btn_Ok;

	private List<StageClear_IconObj> m_aUnitList = new List<StageClear_IconObj>();
    private List<Item_IconObj> m_GetItemList = new List<Item_IconObj>();

	public override void BringIn() 
	{
		base.BringIn();

        m_resultSprite.SetSprite(uiInfoType == UI_InfoType.PvPWin ? "WinTextImg" : "LoseTextImg");

		set_PartyUnitList();

        int NowRank = RankBattleManager.instance.myRankData.RkNum;
        // The rank before the battle minus the current rank. For example, 120 before and 100 now
        // gives 20, which is passed to the text together with the current rank.
        int addRank = RankBattleManager.instance.m_nBeforRankNum - NowRank;
        m_getExp.text = string.Format(TextData.StatInfoText[14] , NowRank , addRank);

        if (RankBattleManager.instance.isBestRank)
        {
            PopUpManager.instance.addPopDialog(PopUpUI.RankBestPopUp, null);
        }

        // A loss hides every win-only object. A win that gained no rank places (addRank of zero or
        // less) hides only the first one.
        if (uiInfoType == UI_InfoType.PvPLose)
        {
            for (int i = 0; i < m_winShowObjs.Length; i++)
            {
                m_winShowObjs[i].SetActive(false);
            }
        }
        else
        {
            if (addRank <= 0)
            {
                m_winShowObjs[0].SetActive(false);
            }
        }

        // The reward icon is created only when some action points were granted, and the amount is
        // shown as its count.
        if (RankBattleManager.instance.m_nRewardActPw > 0)
        {
            Item_IconObj GetNewItem;
            GetNewItem = UIManager.instance.MakeItemIconObj(m_DropItemTr, Vector3.zero);
            GetNewItem.set_IconData(MoneyType.ActPw, 0);
            GetNewItem.set_HaveNum(RankBattleManager.instance.m_nRewardActPw);
            m_GetItemList.Add(GetNewItem);
        }

        m_Btn_Ok.OnClick += OkBtnUI;

		SoundManager.instance.playFxSound(SoundIndex.Gacha_result);
		
		MissionManager.instance.showUIEndAlertPop();
	}

    /// <summary>
    /// Frees the icon assets but leaves the objects in their lists. set_PartyUnitList releases and
    /// destroys any leftover unit icons the next time it runs.
    /// </summary>
    public override void backPopUp()
    {
        base.backPopUp();
        for (int i = 0; i < m_aUnitList.Count; i++)
        {
            m_aUnitList[i].Release();
        }

        for (int i = 0; i < m_GetItemList.Count; i++)
        {
            m_GetItemList[i].Release();
        }
    }

	/// <summary>
	/// Any icons from an earlier showing are released and destroyed first, so the row holds exactly
	/// one icon per battle party member.
	/// </summary>
	private void set_PartyUnitList()
	{
		for(int i=0; i<m_aUnitList.Count; i++)
		{
			m_aUnitList[i].Release();
			Destroy(m_aUnitList[i].gameObject);
		}
		m_aUnitList.Clear();

		Object prefab = Resources.Load("UI_RH/ResultUI/StageClear_IconObj");

        for (int i = 0; i < GameData.battlePartyList.Count; i++)
		{
            GameObject itemObject = Instantiate(prefab) as GameObject;
			StageClear_IconObj IconObj = itemObject.GetComponent<StageClear_IconObj>();
            IconObj.set_Data(GameData.battlePartyList[i], false);
			itemObject.transform.parent = m_UnitListTr;

			IconObj.transform.localPosition = get_PartyListItemPos(i);

            m_aUnitList.Add(IconObj);
		}
	}
	
	/// <summary>
	/// Same layout as the Evdafen result: 120 apart starting at -240.
	/// </summary>
	private Vector3 get_PartyListItemPos(int _index)
	{
		return new Vector3(-240 + _index * 120, 0, 0);
	}

    private void OkBtnUI()
	{
		BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
		Main.instance.set_State(MainState.EndGame);
	}
}	
