/*
 * Fetches notices from the server and scrolls them one at a time across a banner. GetNoticeList
 * posts a form that is built once and cached, through the SendDrawItemNotice coroutine. A reply
 * with no error code and a result code of 0 goes to GetNoticeListReceive. That method queues plain
 * notices, only when m_bAddNotice is set, plus draw-log entries formatted by MakeNoticeText.
 * Update then shows one queued message every 8 seconds and hides the banner once the queue is
 * empty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NoticeUIControl : MonoBehaviour {
	public GameObject m_NoticeObj;
	public TextLabel m_NoticeText;

	private Queue<string> m_NoticeQueue = new Queue<string>();
	/// <summary>
	/// Log indices already queued; it persists across requests, so a repeated log entry is
	/// announced only once.
	/// </summary>
	private Dictionary<int,bool> m_IDXSaveDic = new Dictionary<int, bool>();
	private bool m_bAddNotice = false;
	private bool bMoveTextFlg = false;
	private float fRunTime = 0;
	private float fRefreshTime = 0;

	private PacketForm m_pForm = null;
	private string m_sURL = null;
	Dictionary<string,object> m_reciveDic = null;

	private Vector3 m_noticePos = Vector3.zero;

	// Update is called once per frame
	void Update () {
		fRunTime += Time.deltaTime;
		// Only counts as expired after 8 seconds have passed while scrolling is on;
		// GetNoticeListReceive sets fRunTime to 8 so the first message shows on the next frame.
		if(fRunTime >= 8f && bMoveTextFlg){
			if(m_NoticeQueue.Count > 0){
				m_NoticeObj.SetActive(true);
				m_NoticeText.text = m_NoticeQueue.Dequeue();
				fRunTime = 0f;
				m_NoticeText.transform.localPosition = new Vector3(300f, 0f, -10f);
			}else{
				m_NoticeObj.SetActive(false);
				bMoveTextFlg = false;
			}
		}
		if(m_NoticeText.gameObject.activeSelf){
			// The speed makes the text cover 600 plus its own width in 8 seconds: at a width of
			// 200 it moves 100 units per second, from x=300 to x=-500.
			m_noticePos.x = ((600f + m_NoticeText.GetWidthSize())*Time.deltaTime)/8f;
			m_NoticeText.transform.localPosition -= m_noticePos;
		}
	}

	public void GetNoticeList(){
		fRefreshTime = 0f;
		m_bAddNotice = true;

		if(m_pForm == null){
			m_pForm = new PacketForm(true);
			m_pForm.MakeJsonData();
			m_sURL = URLData.getURL(NetRequest.DrawItemNotice);
		}
		StartCoroutine(SendDrawItemNotice());
	}

	IEnumerator SendDrawItemNotice(){
		WWW www = new WWW(m_sURL,m_pForm.form());
		yield return www;
		if(www.isDone && string.IsNullOrEmpty(www.error)){
			m_reciveDic = MiniJSON.Json.Deserialize(www.text) as Dictionary<string,object>;
			// The data is used only when the reply parses as a dictionary, carries no error-code
			// key and has a data entry.
			if(m_reciveDic != null && !m_reciveDic.ContainsKey(URLData.getKey(NetJsonKey.ErrCode))
				&& m_reciveDic.ContainsKey(URLData.getKey(NetJsonKey.Data))){
				Dictionary<string,object> _dicData = (Dictionary<string,object>)m_reciveDic[URLData.getKey(NetJsonKey.Data)];
				if(_dicData.ContainsKey(JsonKey.ResultCode)){
					int _resultCode = JsonDecode.toInt(JsonKey.ResultCode,_dicData);
					if(_resultCode == 0){
						GetNoticeListReceive(_dicData);
					}
				}
			}
		}
		m_reciveDic = null;
		
		www.Dispose();www = null;

		yield break;
	}

	private void GetNoticeListReceive(Dictionary<string,object> data){
		if(data == null || data.Count == 0){return;}

		if(m_bAddNotice){
			List<object> _dicList = JsonDecode.toList(JsonKey.NoticeLst, data);
			for(int i=0;i<_dicList.Count;i++){
				List<object> _log = (List<object>)_dicList[i];
				// Each notice-list entry holds its display text at element 1.
				m_NoticeQueue.Enqueue(Convert.ToString(_log[1]));
			}
		}

		List<object> _logList = JsonDecode.toList(JsonKey.Log,data);

		for(int i=0;i<_logList.Count;i++){
			List<object> _log = (List<object>)_logList[i];
			int _idx = Convert.ToInt32(_log[0]);
			// Skips entries whose index is already recorded and entries whose element 2 is not 27.
			if(m_IDXSaveDic.ContainsKey(_idx) || Convert.ToInt32(_log[2]) != 27){
				continue;
			}
			m_IDXSaveDic.Add(_idx,true);
			m_NoticeQueue.Enqueue(MakeNoticeText(_log));
		}

		fRunTime = 8f;
		bMoveTextFlg = true;
	}

	private string MakeNoticeText(List<object> data){
		string _playerName = TextData.UI_Orange(Convert.ToString(data[1]));
		string _unitName = TextData.UI_Orange(TableDataManager.instance.get_UnitTable(Convert.ToInt32(data[3])).name);
		// Element 1 is the player name, element 3 a unit table key and element 4 the value shown
		// in the last part; all three parts are colored orange.
		string _ject = TextData.UI_Orange(string.Format(TextData.StatInfoText[7],Convert.ToString(data[4]),TextData.UnitUIText[2]));

		return string.Format(TextData.GachaUIText[3],_playerName,_unitName,_ject);
	}

	public void DrawMyUnitNotice(){
		// Drops any messages still waiting, so the next reply's draw-log entries are what shows
		// next.
		m_NoticeQueue.Clear();
		GetNoticeList();
		// Cleared after GetNoticeList sets it; the reply is read only once the request comes back.
		m_bAddNotice = false;
	}
}
