/*
 * Shows one history row, a message and its timestamp taken from a positional list, and keeps the
 * parsed time readable through msgTimeData.
 */
using UnityEngine;
using System.Collections.Generic;

public class BroHistoryListItem : MonoBehaviour 
{
	private System.DateTime	m_MsgTimeData;

	public TextMesh m_TimeText;
	public TextLabel m_MsgTextLabel;

	//============================================================
	// Property
	//============================================================
	public System.DateTime msgTimeData
	{
		get{	return m_MsgTimeData;	}
	}
	
	//============================================================
	// Func.
	//============================================================
	/// <summary>
	/// 히스토리 정보 세팅.
	/// </summary>
	public void set_HisListItem(List<object> _data)
	{
		// The first four entries are skipped, so the message is read from index 4 and its time
		// string from index 5.
		int i = 0;
		i++;
		i++;
		i++;
		i++;
		
		m_MsgTextLabel.text = System.Convert.ToString(_data[i++]);
		m_MsgTimeData = TimeManager.instance.ParseExact(System.Convert.ToString(_data[i++]));
		m_TimeText.text = m_MsgTimeData.ToString("yyyy-MM-dd HH:mm:ss");
	}
}
