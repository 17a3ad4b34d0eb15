using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One line of the plunder log: attack or defence mark, the other player's icon, name and level,
/// the result, how long ago, and the items taken or lost. Rows are pooled, so set_TownDefenceItem
/// may run again on the same row.
/// </summary>
public class TownDefenceListItem : MonoBehaviour
{
	const float ITEM_TERM = 80f;

	public Transform m_UserIconTr;
	public TextMesh m_UserNameText;
	public TextMesh m_UserLevelText;
	public tk2dSprite m_AtkDefImg;
	public tk2dSprite m_ResultImg;
	public TextMesh m_TimeText;
	public Transform m_ItemTr;

	private User_IconObj m_UserIcon = null;
	private List<Item_IconObj> m_ItemList = new List<Item_IconObj>();
	private TownDefenceData m_Data;

	public TownDefenceData townDefenceData
	{
		get { return m_Data; }
	}

	public void set_TownDefenceItem(TownDefenceData _data)
	{
		m_Data = _data;

		if (m_UserIcon == null)
			m_UserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTr, Vector3.zero);
		else
			m_UserIcon.Release_Asset();
		m_UserIcon.set_UserIcon(m_Data.userRepMonIndex, m_Data.userOutLineNum);

		m_UserNameText.text = m_Data.userNickName;
		m_UserLevelText.text = m_Data.userLevel.ToString();
		m_AtkDefImg.SetSprite(m_Data.AtkFlag == KindAtkDef.Atk ? "Town_Atk" : "Town_Def");
		m_ResultImg.SetSprite(m_Data.bWin ? "Town_Win" : "Town_Lose");
		m_TimeText.text = get_TimeText();

		release_ItemIcon();
		for (int i = 0; i < m_Data.itemList.Count; i++)
		{
			GetItemData item = m_Data.itemList[i];
			Item_IconObj icon = UIManager.instance.MakeItemIconObj(m_ItemTr, new Vector3(ITEM_TERM * i, 0f, 0f));
			icon.set_IconData(item.itemIconType, item.itemID);
			icon.set_HaveNum(item.itemCount);
			m_ItemList.Add(icon);
		}
	}

	/// <summary>
	/// Shows only the largest whole unit of the time since the plunder, like the guild member rows.
	/// </summary>
	string get_TimeText()
	{
		TimeSpan elapsed = TimeManager.instance.Now - m_Data.time;

		string amountText;
		if (elapsed.Days >= 1)
			amountText = string.Format(TextData.StatInfoText[7], elapsed.Days, TextData.TimeText[8]);
		else if (elapsed.Hours >= 1)
			amountText = string.Format(TextData.StatInfoText[7], elapsed.Hours, TextData.TimeText[9]);
		else
			amountText = string.Format(TextData.StatInfoText[7], elapsed.Minutes, TextData.TimeText[10]);

		return string.Format(TextData.StatInfoText[0], amountText, TextData.TimeText[12]);
	}

	void release_ItemIcon()
	{
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			m_ItemList[i].Release();
			Destroy(m_ItemList[i].gameObject);
		}
		m_ItemList.Clear();
	}

	public void Release()
	{
		if (m_UserIcon != null)
			m_UserIcon.Release_Asset();
		for (int i = 0; i < m_ItemList.Count; i++)
			m_ItemList[i].Release();
	}
}
