/*
 * Result screen after a free company boss fight. BringIn shows the selected boss, the gold earned
 * and up to three item groups from resultItemDic in descending key order. The OK button releases
 * the windows, clears rewardItemList, and then either selects the next entry after index 0 without
 * bGetItem, spawns its monster and returns to battle, or sets AllClear when no such entry remains.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UI_FreeCompanyResult : UIBase 
{
	public FreeCompanyBossInfoWindow		m_BossInfoWindow;
	public Transform[]						m_GetItemListTr;
	public tk2dUIItem						m_GetItemBtn;		
	public TextMesh							m_GetGoldNumText;	
	private List<FreeCompanyGetItemListObj>	m_GetItemListObj = new List<FreeCompanyGetItemListObj>();
	
	#region backBtn
	public override void backPopUp()
	{
		base.backPopUp();
	}
	#endregion
	
	public override void BringIn () 
	{
		base.BringIn ();
		
		if(m_bInit == false)
		{
			m_bInit = true;
			
			m_GetItemBtn.OnClick += OkBtnUI;
		}
		int t_nGoldNum = FreeCompanyManager_2.instance.selectFreeCompanyData.getGoldNum;
		int t_nUnitNum = FreeCompanyManager_2.instance.selectFreeCompanyData.monIndex/10;
		int t_nGradeNum = FreeCompanyManager_2.instance.selectFreeCompanyData.monGradeNum;
		m_BossInfoWindow.set_Unit(t_nUnitNum, t_nGradeNum, false);
		
		int t_num = 0;
		
		// Keys are sorted and then reversed to get descending order, e.g. 1,5,3 becomes 5,3,1; the
		// first three fill m_GetItemListTr slots 0–2.
		List<int> t_KeyList = FreeCompanyManager_2.instance.resultItemDic.Keys.ToList();
		t_KeyList.Sort();
		t_KeyList.Reverse();
		for(int ii=0; ii<t_KeyList.Count; ++ii)
		{
			List<GetItemData> t_itemList = FreeCompanyManager_2.instance.resultItemDic[t_KeyList[ii]];
       		GameObject itemObj = Instantiate(Resources.Load("UI_RH/FreeCompanyUI/FreeCompanyGetItemListObj")) as GameObject;
			FreeCompanyGetItemListObj t_script = itemObj.GetComponent<FreeCompanyGetItemListObj>();	
			t_script.set_FreeCompanyGetItemList(t_KeyList[ii], t_itemList);
			// Each created entry is added to the list before the slot check, so Release also
			// reaches the entry created when t_num reaches 3.
			m_GetItemListObj.Add(t_script);
			if(t_num >= 3)
			{
				break;
			}			
			t_script.transform.parent = m_GetItemListTr[t_num];
			t_script.transform.localPosition = Vector3.zero;
			++t_num;
		}
		
		m_GetGoldNumText.text = t_nGoldNum.ToString();
	}
	
	private void Release()
	{
		if(m_BossInfoWindow != null)
		{
			m_BossInfoWindow.Release();
		}
		
		for (int ii=0; ii<m_GetItemListObj.Count; ++ii)
		{
			m_GetItemListObj[ii].Release();
		}
	}
	
	private void OkBtnUI()
	{
		Release();
		UIManager.instance.release_UI();
		FreeCompanyManager_2.instance.rewardItemList.Clear();
		
		
		// 보스클리어 판별
		bool t_bAllClear = true;
		// Index 0 is skipped in this search; the first later entry whose bGetItem is false becomes
		// the new selection.
		for (int ii=1; ii<FreeCompanyManager_2.instance.freeCompanyList.Count; ++ii)
		{
			if(FreeCompanyManager_2.instance.freeCompanyList[ii].bGetItem == false)
			{
				FreeCompanyManager_2.instance.selectFreeCompanyData = FreeCompanyManager_2.instance.freeCompanyList[ii];  
				FreeCompanyManager_2.instance.make_Monster();
				FreeCompanyManager_2.instance.set_FreeCompanyState(FreeCompanyState.FreeCompanyBattle);
				t_bAllClear = false;
				break;
			}
		}
		// 모든보스 처치
		if(t_bAllClear)
		{
			// 화면 상단 알림
			FreeCompanyManager_2.instance.set_FreeCompanyState(FreeCompanyState.AllClear);
		}
	}
}
