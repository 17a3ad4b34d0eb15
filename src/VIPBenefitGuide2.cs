using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// VIP 혜택 안내. VIP 레벨마다 한 쪽씩(내 레벨부터) 그 레벨의 혜택 글과 VIP 특별 상품을 보이고,
/// 특별 상품은 여기서 바로 산다. 산 상품의 번호는 PopupData 의 intDel 로 여는 쪽(CashShopUI)에 알린다.
/// </summary>
public class VIPBenefitGuide2 : PopupControl
{
	public tk2dTextMesh		m_VIPLvText;
	public TextLabel		m_VipInfoText;
	public tk2dUIItem		m_PrevBtn;
	public tk2dUIItem		m_NextBtn;
	public tk2dUIItem		m_ExitBtn;
	public VIPSpShopObjUI	m_VIPSpShopObj;

	private int				m_nVIPLv;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);

		m_PrevBtn.OnClick += TouchPrevBtn;
		m_NextBtn.OnClick += TouchNextBtn;
		m_ExitBtn.OnClick += TouchOkButton;
		m_VIPSpShopObj.set_Del(m_pPopupData.intDel);

		m_nVIPLv = Mathf.Clamp(UserMain.instance.VIPLv, 0, TableDataManager.instance.MaxVIPLv);
		set_VIPPage();

		// 특별 상품은 캐시샵을 거치지 않고 열어도 보이도록 새로 받는다.
		EventManager.instance.send_VIPSpShopData(VIPSpShopReceive);

		BringIn();
	}

	void VIPSpShopReceive(Dictionary<string, object> _data)
	{
		EventManager.instance.VIPShopListReceive(_data);
		set_VIPPage();
	}

	void TouchPrevBtn()
	{
		if(m_nVIPLv <= 0)	return;
		m_nVIPLv--;
		set_VIPPage();
	}

	void TouchNextBtn()
	{
		if(m_nVIPLv >= TableDataManager.instance.MaxVIPLv)	return;
		m_nVIPLv++;
		set_VIPPage();
	}

	void set_VIPPage()
	{
		m_VIPLvText.text = string.Format(TextData.GlovalText[42], m_nVIPLv);
		m_VipInfoText.text = TableDataManager.instance.get_VIPTableData(m_nVIPLv).vipLvUpText;

		m_PrevBtn.gameObject.SetActive(m_nVIPLv > 0);
		m_NextBtn.gameObject.SetActive(m_nVIPLv < TableDataManager.instance.MaxVIPLv);

		// 특별 상품의 번호(ShopIdx)가 곧 살 수 있는 VIP 레벨이다.
		VIPShopData _shopData = null;
		List<VIPShopData> _list = EventManager.instance.VIPSpecialShopList;
		for(int i = 0; i < _list.Count; i++)
		{
			if(_list[i].ShopIdx == m_nVIPLv)
			{
				_shopData = _list[i];
				break;
			}
		}

		m_VIPSpShopObj.gameObject.SetActive(_shopData != null);
		if(_shopData != null)
			m_VIPSpShopObj.set_Data(_shopData);
	}
}
