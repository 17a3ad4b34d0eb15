/*
 * A raid chat row that shows its text and caches the label height measured after setting it, which
 * the window uses for stacking.
 */
using UnityEngine;

public class RealRaidMsgListItem : MonoBehaviour
{
	private string m_sMsg;
	public TextLabel m_TextLabel;
	//오브젝트의 높이.. 서로 다르다..
	private float m_MsgHeight;

	public float listHei{get{return m_MsgHeight;}}

	public void set_ListItem(string _msg)
	{
		m_sMsg = _msg;
		m_TextLabel.text = m_sMsg;
		m_MsgHeight = m_TextLabel.GetHeightSize();
	}
}
