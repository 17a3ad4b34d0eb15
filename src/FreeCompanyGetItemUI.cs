using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 자유 전대에서 지금까지 얻은 아이템: 보상을 받은 보스마다 보스, 획득 골드, 떨어진 아이템 (FreeCompanyGetItemHis 한 장씩).
/// 전투 중이나 모두 클리어한 뒤 인게임 화면의 획득 버튼으로 연다.
/// </summary>
public class FreeCompanyGetItemUI : UIBase
{
	public tk2dUIItem m_CloseBtn;
	public tk2dUIScrollableArea m_ScrollArea;
	public Transform m_ListTr;

	private List<FreeCompanyGetItemHis> m_HisList = new List<FreeCompanyGetItemHis>();

	const float GAP_X = 400f;

	public override void BringIn()
	{
		base.BringIn();

		if(m_bInit == false)
		{
			m_bInit = true;

			m_CloseBtn.OnClick += CloseBtnUI;
		}

		set_List();
	}

	public override void backPopUp()
	{
		base.backPopUp();
		Release();
	}

	void set_List()
	{
		Release();

		// 0 번은 교체 대기 보스라 빼고, 보상을 받은 보스만 보인다.
		List<FreeCompanyData> t_List = FreeCompanyManager_2.instance.freeCompanyList;
		for(int i = 1; i < t_List.Count; i++)
		{
			if(t_List[i].bGetItem == false)
				continue;

			GameObject t_Obj = Instantiate(Resources.Load("UI_RH/FreeCompanyUI/FreeCompanyGetItemHis")) as GameObject;
			t_Obj.transform.parent = m_ListTr;
			t_Obj.transform.localScale = Vector3.one;
			t_Obj.transform.localPosition = new Vector3(GAP_X * m_HisList.Count, 0f, 0f);

			FreeCompanyGetItemHis t_His = t_Obj.GetComponent<FreeCompanyGetItemHis>();
			t_His.set_List(t_List[i]);
			t_His.m_BossInfoWindow.m_GetItemTitleText.text = TextData.FreeCompanyText[10]; // 획득한 아이템 보상
			m_HisList.Add(t_His);
		}

		m_ScrollArea.ContentLength = GAP_X * m_HisList.Count;
	}

	void Release()
	{
		for(int i = 0; i < m_HisList.Count; i++)
		{
			m_HisList[i].Release();
			Destroy(m_HisList[i].gameObject);
		}
		m_HisList.Clear();
	}

	void CloseBtnUI()
	{
		UIManager.instance.TouchBackUIBtn();
	}
}
