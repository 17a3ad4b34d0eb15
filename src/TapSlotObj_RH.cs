/*
 * One selectable row in the tap skill list, showing a skill's icon, name and current value text.
 * Its button reports the row's slot index through the Delegate_Int given in set_TapSlotObj, and
 * set_Select switches the background and outline.
 */
using UnityEngine;

public class TapSlotObj_RH : MonoBehaviour
{
	public tk2dSlicedSprite m_btnBackSprite;
	public tk2dUIItem m_SlotBtn;
	public tk2dSprite m_spSkillIcon;
	public TextMesh m_spSkillName;
	public TextLabel m_spSkillInfo;
	public GameObject m_OutLine;
	

	Delegate_Int m_TapChangeDel;

	int m_nSlotIndex;
	bool m_bSelect;

	TapSpSkillTableData m_pTableData;
	
	public void Start()
	{
		m_SlotBtn.OnClick += SlotBtnUI;
	}
	
	public int tapSkIDX
	{
		get
		{
			return m_pTableData.TapIdx;
		}
	}
	
	public void set_TapSlotObj(int _tapSlotIndex, TapSpSkillTableData _pData, Delegate_Int _tapChangeDel)
	{
		m_TapChangeDel = _tapChangeDel;
		m_nSlotIndex = _tapSlotIndex;

		m_pTableData = _pData;

		// The sprite index is TapIdx minus 1, so a skill with TapIdx 1 uses the first TapSkill
		// sprite.
		m_spSkillIcon.SetSprite(TextData.getSpriteName(TextData.TapSkill, m_pTableData.TapIdx - 1));
		m_spSkillName.text = m_pTableData.TapSkNm;
		update_TapSlotObj();
	}
	public void update_TapSlotObj()
	{
		// The text is rebuilt from TapManager's current value for this skill, so calling this
		// again picks up changes.
		m_spSkillInfo.text = m_pTableData.get_SkillText(TapManager.instance.getSpSkillVal(m_pTableData.TapIdx));
	}


	void SlotBtnUI()
	{
		m_TapChangeDel(m_nSlotIndex);
	}
	
	
	public void set_Select(bool _bSelect)
	{
		// Sprites change only when the state differs; m_bSelect starts false, so set_Select(false)
		// on a new row leaves its prefab look as it is.
		if(m_bSelect != _bSelect)
		{
			m_bSelect = _bSelect;
			m_btnBackSprite.SetSprite(m_bSelect ? TextData.CommonButton_eOn : TextData.CommonButton_eOff);
			
			m_OutLine.SetActive(m_bSelect);
			
		}
	}
}
