/*
 * Shows every border from the border table as a scrollable list and lets the player equip one of
 * the borders they own. BringIn wires the close button and builds the list, then scales the window
 * in from DefineClass.g0_1Vector to full size. Each spawned FrameListItem gets updateAll as its
 * callback, so a change in one row refreshes every row's equip state and then the top bar's user
 * icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeFrame_Window : UIBase 
{
   	public GameObject m_Window;
	public tk2dUIScrollableArea m_Scroll;
	public Transform m_ListTr;

	public tk2dUIItem m_OutBtn;


	List<FrameListItem> m_FrameList = new List<FrameListItem>();
	List<int> m_haveBorderList;

	/// <summary>
	/// Row height in list units; each new row is placed this far below the previous one, and the
	/// scroll content length is this times the row count.
	/// </summary>
	float m_nListHei = 130.0f;

	/// <summary>
	/// Position for the next row, starting at y 200 and moving down by m_nListHei per row, so the
	/// third row sits at y -60.
	/// </summary>
	Vector3 listPos = new Vector3(0.0f,200.0f,0.0f);



	public override void BringIn()
	{
		base.BringIn();
		setInit();
        AnimateScale.Do(m_Window, ANIM_MODE.FromTo, DefineClass.g0_1Vector, Vector3.one,
		                EZAnimation.spring, 0.3f, 0.0f, null);
	}

	void setInit()
	{
		m_OutBtn.OnClick += OutEvent;
		
		set_FrameList();
	}

	void set_FrameList()
	{
		int nCnt = 0;

		m_haveBorderList = UserMain.instance.get_haveThumbnailList((int)ThumbnailType.Border);

		int nFrameKey = 0;

		foreach(KeyValuePair<int,string> row in TableDataManager.instance.Dic_BorderTable)
		{
			nFrameKey = row.Key;
			
			make_FrameListItem(nCnt++,nFrameKey, m_haveBorderList.Contains(nFrameKey));
		}

		m_Scroll.ContentLength = m_nListHei * nCnt;
	}

	void make_FrameListItem(int _nIndex, int nFrameKey, bool isHave)
	{
		GameObject obj = Instantiate(Resources.Load("UI_RH/UserInfoUI/FrameListItem")) as GameObject;
		
		obj.transform.parent = m_ListTr;
		obj.transform.localPosition = listPos;
		
		FrameListItem item = obj.GetComponent<FrameListItem>();
		item.set_ListItem(nFrameKey, isHave, updateAll);
		m_FrameList.Add(item);
		
		listPos.y -= m_nListHei;
	}

	void OutEvent()
	{
		UIManager.instance.release_UI();
		UIManager.instance.refreshMenuControl();
	}



	void updateAll()
	{
		for(int i = 0 ; i < m_FrameList.Count ; i++)
		{
			m_FrameList[i].updateListItem();
		}

		UIManager.instance.TopUiCont.userInfoUpdate(TopUIControl.UpdateUserInfo.Icon);
	}
}
