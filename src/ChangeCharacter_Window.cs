using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 대표 캐릭터 변경. 영웅 테이블의 모든 영웅을 보여 주고, 썸네일을 가진 영웅만 고를 수 있다.
/// 바뀐 값은 프로필 창이 닫힐 때 서버로 보낸다.
/// </summary>
public class ChangeCharacter_Window : UIBase 
{
	public GameObject m_Window;
	public tk2dUIScrollableArea m_Scroll;
	public Transform m_ListTr;

	public tk2dUIItem m_OutBtn;


	List<User_IconObj> m_IconList = new List<User_IconObj>();
	List<int> m_haveMonList;

	float m_fIconGap = 120.0f;
	int m_nLineCnt = 5;



	public override void BringIn()
	{
		base.BringIn();
		if(!m_bInit)
		{
			m_OutBtn.OnClick += OutEvent;
			set_CharacterList();
			m_bInit = true;
		}
        AnimateScale.Do(m_Window, ANIM_MODE.FromTo, DefineClass.g0_1Vector, Vector3.one,
		                EZAnimation.spring, 0.3f, 0.0f, null);
	}

	public override void backPopUp()
	{
		base.backPopUp();
		for(int i = 0 ; i < m_IconList.Count ; i++)
		{
			m_IconList[i].Release_Asset();
		}
	}

	void set_CharacterList()
	{
		int nCnt = 0;

		m_haveMonList = UserMain.instance.get_haveThumbnailList((int)ThumbnailType.Monster);

		foreach(UnitTableData pUnit in TableDataManager.instance.Dic_UnitTable.Values)
		{
			// 대표 캐릭터는 영웅만 (몬스터, 보스 제외)
			if(pUnit.monGroupType != MonGroupType.Normal)
				continue;

			make_CharacterIcon(nCnt++, pUnit.tableID, !m_haveMonList.Contains(pUnit.tableID));
		}

		m_Scroll.ContentLength = m_fIconGap * ((nCnt + m_nLineCnt - 1) / m_nLineCnt);
	}

	void make_CharacterIcon(int _nIndex, int _tableID, bool _isLock)
	{
		// 한 줄에 5개, 가운데 정렬
		Vector3 pos = new Vector3(((_nIndex % m_nLineCnt) - (m_nLineCnt - 1) * 0.5f) * m_fIconGap,
		                          200.0f - (_nIndex / m_nLineCnt) * m_fIconGap, 0.0f);

		User_IconObj icon = UIManager.instance.MakeUserIconObj(m_ListTr, pos);
		icon.set_UserIcon(_tableID, UserMain.instance.FrmIdx, 1f, _isLock, TouchCharacter);
		m_IconList.Add(icon);
	}

	void TouchCharacter(int _tableID, bool _isLock, bool _isOn)
	{
		// 손을 뗄 때 고른다. 썸네일이 없는 영웅은 고를 수 없다.
		if(_isOn || _isLock)
			return;

		UserMain.instance.RepMonIdx = _tableID;
		UIManager.instance.TopUiCont.userInfoUpdate(TopUIControl.UpdateUserInfo.Icon);
	}

	void OutEvent()
	{
		UIManager.instance.release_UI();
		UIManager.instance.refreshMenuControl();
	}
}
