/*
 * Shows one star-count achievement with its reward item icon and a claim button whose look follows
 * the user's progress. State comes from the user's achievement record for the entry's type and
 * world: not reached, reached but unclaimed, or claimed. Claimed status is kept as one bit of a
 * reward mask. A click only hands the table entry to the delegate given at setup. Refresh re-reads
 * the record and can animate the completion mark.
 */
using UnityEngine;
using System;

public class ClearStarAchieveObj : MonoBehaviour {

	public TextMesh m_AchieveStarNumText;
	public tk2dUIItem m_GetBtn;
	public tk2dSlicedSprite m_GetBtnImg;
	public tk2dSprite m_GetBtnTextImg;

	public Transform m_GetItemTr;
	public tk2dSprite m_OutLine;
	public GameObject m_ComImg;

	private Item_IconObj m_ItemIconObj;
	private AchieveTableData m_AchieveTable;
	/// <summary>
	/// Receives achieveTable on click; when null, clicks do nothing.
	/// </summary>
	private AchieveBtnClickDel m_Del;
	
	//============================================================
	// Property
	//============================================================
	public AchieveTableData achieveTable
	{
		get{	return m_AchieveTable;	}
	}
	
	//============================================================
	// Unity Func.
	//============================================================

	void Start()
	{
		m_GetBtn.OnClick += GetBtnUI;
	}

	//============================================================
	// Func.
	//============================================================
	public void set_ClearStarAchieveObj(AchieveTableData _achieveTable, AchieveBtnClickDel _del)
	{
		m_AchieveTable = _achieveTable;
		
		m_Del = _del;

		m_AchieveStarNumText.text = achieveTable.achieveCnt.ToString();

		// Creates the reward icon under m_GetItemTr; Release frees it.
		m_ItemIconObj = UIManager.instance.MakeItemIconObj(m_GetItemTr, Vector3.zero);
		m_ItemIconObj.transform.localScale = Vector3.one;
		m_ItemIconObj.set_IconData(achieveTable.moneyType , achieveTable.itemID);
		m_ItemIconObj.set_HaveNum(achieveTable.itemCount);
		// The outline sprite index is smallNum + 1, e.g. smallNum 0 uses Item sprite 1.
		int _index = (_achieveTable.smallNum+1);
		m_OutLine.SetSprite(TextData.getSpriteName(TextData.Item, _index));
		
		reset_BtnObj(false);
	}

	void reset_BtnObj(bool bAni)
	{
		AchieveData _achieveData = UserMain.instance.get_AchieveData(achieveTable.achieveType, achieveTable.worldNum);
		// No record yet counts as not reached.
		if (_achieveData == null)
		{
			set_BtnNotYet();
		}
		else
		{
			if (_achieveData.achieveCnt < achieveTable.achieveCnt)
			{
				set_BtnNotYet();
			}
			else
			{
				// smallNum selects the bit of rwdIndex that marks this reward claimed, e.g.
				// smallNum 2 tests mask 4, and rwdIndex 5 (binary 101) means claimed.
				int _index = 1 << achieveTable.smallNum;
				if ((_index & _achieveData.rwdIndex) == 0)
				{
					set_BtnCom();
				}
				else
				{
					set_BtnRwdCom(bAni);
				}
			}
		}
	}

	private void GetBtnUI()
	{
		if(m_Del != null)
			m_Del(achieveTable);
	}
	
	public void Refresh(bool bAni)
	{
		reset_BtnObj(bAni);
	}
	
	void set_BtnNotYet()
	{
		// Not reached: input off, disabled sprite, no completion mark.
		m_GetBtn.enabled = false;
		m_GetBtnImg.SetSprite(TextData.CommonButton_Disable);
		m_GetBtnTextImg.SetSprite(TextData.getSpriteName(TextData.ButtonText, 25));
		m_ComImg.SetActive(false);
	}

	/// <summary>
	/// Reached but unclaimed: the only state with input enabled.
	/// </summary>
	void set_BtnCom()
	{
		m_GetBtn.enabled = true;
		m_GetBtnImg.SetSprite(TextData.CommonButton_02_off);
		m_GetBtnTextImg.SetSprite(TextData.getSpriteName(TextData.ButtonText, 24));
		m_ComImg.SetActive(false);
	}
	
	void set_BtnRwdCom(bool _bAni)
	{
		// Claimed keeps the claimable sprites but turns input off and shows the mark; with _bAni
		// the mark scales from zero to one over 0.3 seconds with spring easing, and a one-shot
		// effect plays at this object offset -10 on z.
		m_GetBtn.enabled = false;
		m_GetBtnImg.SetSprite(TextData.CommonButton_02_off);
		m_GetBtnTextImg.SetSprite(TextData.getSpriteName(TextData.ButtonText, 24));
		m_ComImg.SetActive(true);
		if (_bAni)
		{
			m_ComImg.transform.localScale = Vector3.zero;
			
			TransAni.Scale(m_ComImg).set(Vector3.one, 0.3f, new EasingFunction(TransType.spring), 0.0f);

			EffectManager.instance.addUIOneShotEffect("mix_00", transform ,new Vector3(0, 0, -10));
		}
	}
	
	public void Release()
	{
		if (m_ItemIconObj != null)
			m_ItemIconObj.Release();
	}
}
