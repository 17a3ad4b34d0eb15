using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 로그인 때 받은 공지 목록. 로비에 들어올 때 그날 처음이면 모든 공지를, 같은 날이면 새 공지만 차례로 띄운다.
/// 본 날(NoticeDay)과 본 공지 번호 중 가장 큰 것(Notice)은 기기에 저장된다.
/// </summary>
public class NoticeData
{
	const string NoticeDayKey = "NoticeDay";
	const string NoticeKey = "Notice";

	class Notice
	{
		public int idx;
		public string text;
	}

	private List<Notice> m_NoticeList = new List<Notice>();
	private Queue<Notice> m_ShowQueue = new Queue<Notice>();

	// 목록의 한 항목: { "IDX": 번호, "Text": 내용 }
	public void setData(List<object> _list)
	{
		m_NoticeList.Clear();
		for (int i = 0; i < _list.Count; i++)
		{
			Dictionary<string, object> data = (Dictionary<string, object>)_list[i];
			Notice notice = new Notice();
			notice.idx = JsonDecode.toInt(JsonKey.IDX, data);
			notice.text = JsonDecode.toString(JsonKey.Text, data);
			m_NoticeList.Add(notice);
		}
	}

	public void showNotice()
	{
		if (m_ShowQueue.Count > 0) return;

		int today = TimeManager.instance.TodayValue;
		bool bNewDay = !PlayerPrefs.HasKey(NoticeDayKey) || PlayerPrefs.GetInt(NoticeDayKey) != today;
		int lastIdx = PlayerPrefs.HasKey(NoticeKey) ? PlayerPrefs.GetInt(NoticeKey) : 0;

		int maxIdx = lastIdx;
		for (int i = 0; i < m_NoticeList.Count; i++)
		{
			if (bNewDay || m_NoticeList[i].idx > lastIdx)
			{
				m_ShowQueue.Enqueue(m_NoticeList[i]);
			}
			if (m_NoticeList[i].idx > maxIdx) maxIdx = m_NoticeList[i].idx;
		}

		PlayerPrefs.SetInt(NoticeDayKey, today);
		PlayerPrefs.SetInt(NoticeKey, maxIdx);

		showNext();
	}

	void showNext()
	{
		if (m_ShowQueue.Count == 0) return;

		Notice notice = m_ShowQueue.Peek();
		PopUpManager.instance.addPopDialog(PopUpUI.BigPop, new PopupData(PopupType.Notice, null, notice.text, NoticePopResult));
	}

	void NoticePopResult(PopResult _result, object _param)
	{
		if (m_ShowQueue.Count > 0) m_ShowQueue.Dequeue();
		showNext();
	}
}
