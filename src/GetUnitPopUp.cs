/*
 * Shows a popup for a newly obtained unit. initPopUp reads the table ID, current star count and
 * guide star count from the popup's object list, fills the name and guide text, starts loading the
 * unit asset and sets the star effect. When loading finishes, UnitLoadComDel builds the display
 * model and UnitPoseDel plays a pose before returning to idle. Tapping the mask releases the
 * asset, closes the popup and steps the tutorial if one is running. The board button first
 * requests board data for the same table ID and closes only after the reply arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetUnitPopUp : PopupControl 
{
	private string				m_UnitAssetName;
	
	private GameObject			m_UnitObj;
	private Animation			m_UnitAni;
	
	public Transform			m_UnitTr;
	public Transform			m_uiStarEffTrans;
	private UnitStarEffUI		m_pUnitStarEff;
	
	/// <summary>
	/// 가이드 텍스트
	/// </summary>
	public TextLabel			m_GuideText;
	public tk2dUIItem			m_Mask;
	public TextMesh 			m_unitName;
	private GetUnitEndDel 		m_EndDel;
	
	private int					m_nTableID;
	
	public tk2dUIItem			m_boardBtn;
	
	public override void initPopUp (PopupData _popupData)
	{
		base.initPopUp (_popupData);
		if(m_pPopupData.popupObj == null)
		{
			return;
		}
		// popupObj must list the table ID, current star count and guide star count in that order,
		// and each is converted with Convert.ToInt32.
		List<object> t_ArrList = (List<object>)m_pPopupData.popupObj;
		
		m_nTableID = System.Convert.ToInt32(t_ArrList[0]);
		int t_StarCount = System.Convert.ToInt32(t_ArrList[1]);
		int t_GuideStarCount = System.Convert.ToInt32(t_ArrList[2]);
		
		m_Mask.OnClick += OutEvent;
		m_boardBtn.OnClick += TouchUnitBoard;
		
		// A guide star count of zero hides the guide line; otherwise the line shows the current
		// and target star counts, e.g. 4 and 5.
		if(t_GuideStarCount != 0)
		{
			m_GuideText.gameObject.SetActive(true);
			// [Unit get pop window] 5성 등급에 도달시 다음 유닛을 획득할 수 있습니다. ([FF4040][04[-]/05)
			m_GuideText.text = string.Format(TextData.GachaUIText[6], t_StarCount, t_GuideStarCount);
		}
		else
		{
			m_GuideText.gameObject.SetActive(false);
		}
		m_unitName.text = TableDataManager.instance.get_UnitTable(m_nTableID).name;
		
		m_UnitAssetName = TableDataManager.instance.get_UnitTable(m_nTableID).assetID.ToString();
		AssetManager.instance.LoadUnit(m_UnitAssetName, UnitLoadComDel);
		
		// star eff load
		if(m_pUnitStarEff == null)
		{
			// The star effect is created once per popup instance and reused on later initPopUp
			// calls; only its star count is refreshed.
			m_pUnitStarEff = EffectManager.instance.addUIOneShotEffect("UI_StarTrans1", m_uiStarEffTrans, Vector3.zero).GetComponent<UnitStarEffUI>();
		}
		m_pUnitStarEff.SetStar(t_StarCount);
		m_boardBtn.gameObject.SetActive(!TutoManager.instance.IsPlay);
	}
	
	private void UnitLoadComDel(string _name)
	{
		m_UnitObj = UnitManager.instance.make_GUIUnit(_name, Vector3.zero, new Vector3(0,180,0), m_UnitTr, TextData.GUILayer, false);
		if(m_UnitObj != null)
		{
			m_UnitObj.transform.localScale = new Vector3(80f, 80f, 80f);
			m_UnitAni = m_UnitObj.GetComponentInChildren<Animation>();
			m_UnitAni.wrapMode = WrapMode.Loop;
			m_UnitAni.Play(TextData.Unit_AniName[1]);
			StartCoroutine(UnitPoseDel());
		}
	}
	
	private IEnumerator UnitPoseDel()
	{
		// The idle clip loops for 0.5 s, then a one-shot pose cross-fades in; 0.35 s later the
		// effect spawns, and idle is queued to resume after the pose ends.
		yield return new WaitForSeconds(0.5f);
		
		m_UnitAni[TextData.Unit_AniName[7]].wrapMode = WrapMode.Once;
		m_UnitAni.CrossFade(TextData.Unit_AniName[7]);
		
		yield return new WaitForSeconds(0.35f);
		
		EffectManager.instance.addUIOneShotEffect("promotion_GetUnit", m_UnitTr, Vector3.zero);
		
		// 대기 동작
		m_UnitAni.CrossFadeQueued(TextData.Unit_AniName[1]);
	}
	
	private void OutEvent()
	{
		AssetManager.instance.ReleaseAsset(m_UnitAssetName);
		
		TouchOkButton();
		if (TutoManager.instance.IsPlay == true)
			TutoManager.instance.TutoNext();
	}
	
	
	private void TouchUnitBoard()
	{
		UnitBoardMain.instance.nTableID = m_nTableID;
		// Closing waits for the board reply, so UnitBoardMain receives its data before OutEvent
		// closes the popup.
		NetManager.instance.Send_UnitBoardList(UnitBoardMain.instance.nTableID, reciveBoardData);
	}
	
	void reciveBoardData(Dictionary<string, object> _pData)
	{
		UnitBoardMain.instance.reciveBoardData(_pData);
		OutEvent();
	}
}
