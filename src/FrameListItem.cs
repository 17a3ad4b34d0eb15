/*
 * One row of the border list: it shows the player's icon framed by one border plus that border's
 * table text, and when tapped it toggles that border as the equipped frame.
 */
using UnityEngine;

public class FrameListItem : MonoBehaviour 
{
	User_IconObj m_UserIcon;
	
	public Transform m_UserIconTr;
	public TextLabel m_MissionText;
	public tk2dUIItem m_Button;
	
	public tk2dSprite m_ButtonSprite;
	public GameObject m_useDeco;
	
	void Start()
	{
		m_Button.OnClick += TouchSelect;
	}
	
	int m_nTableID = 0;
	bool m_bHave = false;
	bool m_bEquip = false;
	voidDel m_updateDel = null;
	/// <summary>
	/// Only owned borders keep the update callback and show the button; for an unowned row
	/// m_updateDel stays null, so TouchSelect does nothing.
	/// </summary>
	public void set_ListItem(int _tableID, bool _isHave, voidDel _updateDel)
	{
		m_nTableID = _tableID;

		m_UserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTr,Vector3.zero);
		m_UserIcon.set_UserIcon(UserMain.instance.RepMonIdx, _tableID,1,false, null);

		m_MissionText.text = TableDataManager.instance.Dic_BorderTable[m_nTableID];
		
		m_bHave = _isHave;
		if(m_bHave)
			m_updateDel = _updateDel;
		
		m_Button.gameObject.SetActive(_isHave);
		
		updateListItem();
	}

	public int tableID
	{
		get
		{
			return m_nTableID;
		}
	}
	
	
	public void updateListItem()
	{
		if(m_bHave)
		{
			m_bEquip = UserMain.instance.FrmIdx == m_nTableID;

			m_ButtonSprite.SetSprite(TextData.getSpriteName(TextData.ButtonText, (int)(m_bEquip ? ButtonText.Equip : ButtonText.UnEquip)));

			m_useDeco.SetActive(m_bEquip);
		}
	}
	
	void TouchSelect()
	{		
		if(m_updateDel != null)
		{
			m_bEquip = !m_bEquip;
			// Tapping the equipped row unequips it by setting FrmIdx to 0, while tapping any other
			// row sets FrmIdx to this border. The callback then redraws all rows, so the row that
			// was equipped before turns off.
			UserMain.instance.FrmIdx = m_bEquip ? m_nTableID : 0;
			Debug.Log(UserMain.instance.FrmIdx + "   Test");
			m_updateDel();
		}
	}
}
