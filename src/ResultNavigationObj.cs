/*
 * Shows one navigation hint whose text is chosen by the type's enum value, and reports that type
 * to the supplied delegate when its link button is clicked.
 */
using UnityEngine;

public class ResultNavigationObj : MonoBehaviour {
	public TextLabel m_GuideText;
	public tk2dUIItem m_LinkBtn;

	private NavitaionGuideType m_Type;

	public NavitaionGuideType type { get{ return m_Type; } }

	private GuideNavigationLinkDel m_LinkDel;

	public void set_Data(NavitaionGuideType _type, GuideNavigationLinkDel _del) {
		m_Type = _type;
		m_LinkDel = _del;

		m_LinkBtn.OnClick += LinkBtn;
		m_GuideText.text = TextData.StageUIText[50 + (int)_type ];
	}
	
	public void LinkBtn(){
		if (m_LinkDel != null)
			m_LinkDel (m_Type);
	}
}
