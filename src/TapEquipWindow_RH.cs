/*
 * Builds a scrollable list of TapSlotObj_RH rows, one per entry of Dic_TapLimitSkTableData, and
 * tracks which row is selected. set_TapEquipWindow styles the header for elite or normal stages,
 * spawns the rows and registers each row's button with TutoManager; updateSlotListItem then
 * refreshes the texts and the selection outline. A row tap comes back through TapChangeDel, which
 * moves the selection and reports that row's tap skill index to the caller's delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapEquipWindow_RH : MonoBehaviour 
{
	public tk2dSlicedSprite m_titleBack;
	public tk2dSlicedSprite m_tapChangeBack;
	public TextReSize m_TapTitleText;
	public tk2dUIItem m_TapChangeBtn;
	public tk2dUIScrollableArea m_scrollList;

	public Transform m_TapObjTrs;

	Object m_TapSlotObj;
	Delegate_Int m_SelectSlotDel;

	List<TapSlotObj_RH> m_TapSlotObjList = new List<TapSlotObj_RH>();
	int m_nSelectSlotIndex;
	
	public void Start()
	{
		m_TapChangeBtn.OnClick += TapSetBtnUI;
	}

	public void set_TapEquipWindow(bool _bElitStg, int _selectTapIdx, Delegate_Int _selectSlotDel)
	{
		m_TapTitleText.text = TextData.StageUIText[59];
		m_SelectSlotDel = _selectSlotDel;
		m_titleBack.SetSprite(TextData.getSpriteName(TextData.CommonBG,(_bElitStg ? (int)CommonBG.ElitTap : (int)CommonBG.NormalTap)));
		m_tapChangeBack.SetSprite(_bElitStg ? TextData.CommonButton_eOn : TextData.CommonButton_nOn);

		// The prefab is loaded on the first call and reused on later ones.
		if(m_TapSlotObj == null)
			m_TapSlotObj = Resources.Load("UI_RH/TapUI/TapSlotObj_RH");

		int _nSlotIdx = 0;
		foreach(KeyValuePair<int,TapSpSkillTableData> _List in TableDataManager.instance.Dic_TapLimitSkTableData)
		{
			GameObject _TapObj = Instantiate(m_TapSlotObj) as GameObject;
			_TapObj.transform.parent = m_TapObjTrs;
			// Rows are 75 units apart starting at y 75, so row 0 sits at 75, row 1 at 0 and row 2
			// at -75, and the scroll length is 75 times the row count.
			Vector3 _vPos = new Vector3(0, 75.0f, 0);
			_vPos.y += -(75.0f * _nSlotIdx);
			_TapObj.transform.localPosition = _vPos;
			
			TapSlotObj_RH _TapScInfo = _TapObj.GetComponent<TapSlotObj_RH>();
			_TapScInfo.set_TapSlotObj(_nSlotIdx, _List.Value, TapChangeDel);
			// m_nSelectSlotIndex holds the list position, not the table key; if no key matches
			// _selectTapIdx, it keeps its earlier value.
			if(_List.Key == _selectTapIdx)
			{
				m_nSelectSlotIndex = _nSlotIdx;
			}
			// Tutorial button IDs count up from 31 by list size, so the first row is 31 and the
			// second 32.
			TutoManager.instance.BtnAdd(31 + m_TapSlotObjList.Count, _TapScInfo.m_SlotBtn.gameObject);
			m_TapSlotObjList.Add(_TapScInfo);
			_nSlotIdx++;
		}
		m_scrollList.ContentLength = (_nSlotIdx * 75.0f);
	}

	public void updateSlotListItem()
	{

		for(int i = 0; i < m_TapSlotObjList.Count; i++)
		{
			m_TapSlotObjList[i].update_TapSlotObj();
			m_TapSlotObjList[i].set_Select(i == m_nSelectSlotIndex);
		}
	}

	void TapSetBtnUI()
	{
		UIManager.instance.Dismiss_AllUI();
		UIManager.instance.addUIMenu(UI_InfoType.TapMainUI);
	}

	void TapChangeDel(int _index)
	{
		if(m_nSelectSlotIndex != _index)
		{
			m_nSelectSlotIndex = _index;
			
			for(int i = 0; i < m_TapSlotObjList.Count; i++)
			{
				m_TapSlotObjList[i].set_Select(i == _index);
			}
		}
		// The delegate runs even when the same row is tapped again.
		m_SelectSlotDel(m_TapSlotObjList[_index].tapSkIDX);
	}
}
