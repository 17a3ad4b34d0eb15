/*
 * Shows one icon per active buff type, laid out in a grid under this transform. set_BuffIconUICon
 * hands make_BuffIcon and remove_BuffIcon to the BuffController as callbacks, so the buff system
 * drives creation and removal. Awake has to run before any icon is made, because it loads the icon
 * prefab and records the start position that every slot is measured from.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffIconUICon : MonoBehaviour {

	public Transform m_tStartTr;																// 시작 레이아웃
	public float m_fWidGap;																		// 가로간격
	public float m_fHeiGap;																		// 높이간격
	public int m_nLineFeedCount;																// 개행 횟수
	private Object m_BuffObj;
	
	private Vector3 m_vStartPos;																// 시작 포지션
	
	// Properties
	private BuffController m_BuffCon;
	private BuffController buffCon {
		get { return m_BuffCon; }
	}
	
	// Manager
	private Dictionary<BuffSkillType, InGameBuffIcon> m_BuffIconDic = new Dictionary<BuffSkillType, InGameBuffIcon>();

	void Awake () {
		m_BuffObj = Resources.Load("UI_RH/InGameUI/InGameBuffIcon");
		m_vStartPos = m_tStartTr.localPosition;
	}
	
	///////////////////////////////////////////////////////////////////////
	// BuffIconUICon
	
	public void set_BuffIconUICon (ComponentController _con) {
		m_BuffCon = (BuffController)_con.get_Component(ComponentType.BuffControllerComponent);
		// If the component lookup returns no BuffController, the callbacks are never registered
		// and no icons will appear.
		if(buffCon == null) {
			return;
		}
		
		m_BuffCon.set_BuffIconDel(make_BuffIcon, remove_BuffIcon);
	}


	public void make_BuffIcon (BuffSkillType _buffSkillType) {
		// A type that is already shown is ignored, so each type has at most one icon. A new icon
		// takes the slot equal to the count before it is added.
		if(m_BuffIconDic.ContainsKey(_buffSkillType)) {
			return;
		}

		GameObject m_BuffIconObj = GameObject.Instantiate(m_BuffObj) as GameObject;
		m_BuffIconObj.transform.parent = transform;
		// Scale starts at zero so that the spring tween at the end pops the icon up to full size
		// over 0.3 seconds.
		m_BuffIconObj.transform.localScale = Vector3.zero;
		m_BuffIconObj.transform.localRotation = Quaternion.identity;
		m_BuffIconObj.transform.localPosition = get_IconPos(m_BuffIconDic.Count);
		
		UtilMain.ChangeLayersRecursively(m_BuffIconObj.transform, gameObject.layer);
		
		InGameBuffIcon m_BuffClass = m_BuffIconObj.GetComponent<InGameBuffIcon>();
		m_BuffClass.set_BuffIcon(_buffSkillType, m_BuffIconDic.Count);
		
		m_BuffIconDic.Add(_buffSkillType, m_BuffClass);
		
		TransAni.Scale(m_BuffIconObj).set(Vector3.one, 0.3f, 0f, new EasingFunction(TransType.spring));
	}
	
	public void remove_BuffIcon (BuffSkillType _buffSkillType) {
		if(m_BuffIconDic[_buffSkillType] == null) {
			return;
		}
		
		Destroy(m_BuffIconDic[_buffSkillType].gameObject);
		
		m_BuffIconDic.Remove(_buffSkillType);
		
		// The remaining icons are renumbered 0, 1, 2 and so on in enumeration order. Icons already
		// in their slot stay put, and the rest slide there over 0.5 seconds.
		int nCount = 0;
		foreach(var item in m_BuffIconDic) {
			if(item.Value.transform.localPosition == get_IconPos(nCount)) {
				nCount++;
				continue;
			}
			
			TransAni.position(item.Value.gameObject).set(get_IconPos(nCount++), 0.5f, new EasingFunction(TransType.linear));
		}
	}
	
	Vector3 get_IconPos (int _index) {
		// Slots fill rows of m_nLineFeedCount, which must be nonzero. With 4 per row, index 5
		// gives nHeight 1 and nWidth 1, so the icon sits one width gap and one height gap from the
		// start.
		int nHeight = _index % m_nLineFeedCount;
		int nWidth = _index / m_nLineFeedCount;
		
		float m_fWidPos = m_vStartPos.x + nHeight * m_fWidGap;
		float m_fHeiPos = m_vStartPos.y + nWidth * m_fHeiGap;
		
		return new Vector3(m_fWidPos, m_fHeiPos, 0f);
	}
}
