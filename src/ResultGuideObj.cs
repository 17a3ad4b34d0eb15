/*
 * Shows one guide card whose title, text and image are chosen by offsetting fixed indexes with the
 * GuideObjType value; its link button passes that type to the supplied delegate.
 */
using UnityEngine;

public class ResultGuideObj : MonoBehaviour {

	public TextMesh m_TitleText;
	public TextLabel m_GuideText;
	public tk2dSprite m_GuideImg;
	public tk2dUIItem m_LinkBtn;

	private GuideObjType m_Type;

	private GuideLinkDel m_Del;

	public void set_Data(GuideObjType _type, GuideLinkDel _del) {
		
		m_LinkBtn.OnClick += LinkBtn;
		
		m_Type = _type;
		m_TitleText.text = TextData.StageUIText[33 + (int)_type ];
		m_GuideText.text = TextData.StageUIText[37 + (int)_type ];
		m_GuideImg.SetSprite ("Guide_" + (int)_type);
		
		// TouchControl cards have no link, so the button is hidden and the image is moved up.
		if (m_Type == GuideObjType.TouchControl) {
			m_LinkBtn.gameObject.SetActive(false);
			m_GuideImg.transform.localPosition = new Vector3 (0f, 30f, -10f);
		}
		
		m_Del = _del;
	}

	public void LinkBtn(){
		if (m_Del != null)
						m_Del (m_Type);
	}
}
