/*
 * Guild browsing screen with two tabs: search and create. Recommended guilds arrive from the
 * server one page at a time. Each reply is sorted and appended to m_aGuildListItem, and
 * set_GuildList shows the PageViewCount items of page m_nCallCnt. After the server returns an
 * empty page, m_bRefreshFlag stops further requests and Refresh cycles through the cached pages. A
 * search shows one separate result item. Creating a guild, or learning that one already exists,
 * replaces this UI with the guild main menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_GuildList : UIBase {
	public TextLabel m_GuildMakeInfoText;						// 길드 만들기 정보
	public tk2dUIItem m_GuildMakeBtn;							// 길드 만들기 버튼

	public TextMesh m_MakeCost;									// 길드창설비용
	
	public tk2dUITextInput m_NameInputText;						// 이름입력
	public tk2dUITextInput m_IntroInputText;					// 인사말 입력
	
	public tk2dUITextInput m_SearchText;						// 길드이름 검색
	public tk2dUIItem m_SearchBtn;								// 검색 버튼
	
	public tk2dUIScrollableArea m_Scroll;
	public Transform m_ListTr;
	
	const float START_Y = 166f;									// 가장처음 Y값
	const float TERM = 120f;									// 인스턴스간 간격
	const int PageViewCount = 10;
	
	List<GuildListItem> m_aGuildListItem = new List<GuildListItem>();

	public tk2dUIItem[] m_MenuTapBtn;							// 왼쪽 버튼 Btn
	
	public GameObject[] m_MenuObj;								// 우측 Obj
	public tk2dSlicedSprite[] m_MenuBtnBack;					// MenuBtn BackGround

	public tk2dUIItem m_RefreshBtn;								// 새로고침 버튼
		
	/// <summary>
	/// None matches neither tab, so the first set_GuildMenu call always applies.
	/// </summary>
	private GuildMenuType m_MenuType = GuildMenuType.None;

	private GuildListItem m_SearchListItem;						// 길드검색 Instance
	private bool m_bRefreshFlag;								// 새로고침 중복 방지 Flag
	private int m_nCallCnt;										// 현재 콜 카운트
	private int m_CreateGuildCost;
	
	private List<GuildListItem> m_TempList = new List<GuildListItem>();
	
	enum GuildMenuType {
		None = -1,
		GuildSearch,											// 길드검색
		GuildMake,												// 길드 만들기
	}

	// Use this for initialization
	void Start () {
		m_SearchBtn.OnClick += GuildSearch;
		for (int i = 0; i < m_MenuTapBtn.Length; i++) {
			m_MenuTapBtn[i].OnClickUIItem += GuildMenuBtnUI;
		}
		m_RefreshBtn.OnClick += Refresh;
		m_GuildMakeBtn.OnClick += GuildMakeBtnUI;
	}

	public override void BringIn ()
	{
		base.BringIn ();
		UIManager.instance.hide_BotBtn (true);
		UIManager.instance.SetTopUserKind (TopUIType.GoBell_Gold_WtBell);

		m_SearchText.maxCharacterLength = 9;
		
		if(!m_bInit) {
			m_bInit = true;
						
			// On first entry, fetching is turned on and page 1 is requested right after the search
			// tab is selected.
			m_bRefreshFlag = true;
			m_nCallCnt = 1;
			
			set_GuildMenu(GuildMenuType.GuildSearch);		// 길드 메뉴 설정
			NetManager.instance.SendRecommendGuildList(m_nCallCnt, RecommendGuildListReceive);	// 추천길드 리스트 Send
		}

	}
	
	///////////////////////////////////////////
	// Refresh
	
	/// <summary>
	/// 길드 추천 Receive
	/// </summary>
	/// <param name="data">Data.</param>
	void RecommendGuildListReceive (Dictionary<string, object> data) {
		// The cost is kept for the create tab. It stays 0 until a reply arrives.
		m_CreateGuildCost = JsonDecode.toInt(JsonKey.GuildCrtCost, data);
		
		if(data.ContainsKey(JsonKey.GudIdx)) {
			int nCheckIdx = JsonDecode.toInt(JsonKey.GudIdx, data);
			// If the server reports a guild while the local index is still 0, the index is adopted
			// and this screen is replaced by GuildMain.
			if(UserMain.instance.GuildIdx == 0 && nCheckIdx != 0) {
				UserMain.instance.GuildIdx = nCheckIdx;
				UIManager.instance.release_UI();
				UIManager.instance.addBotUIMenu(UI_InfoType.GuildMain);
				return;
			}
		}
		
		Dictionary<string, object> m_DataDic = JsonDecode.toDic(JsonKey.GudLst, data);
		List<object> m_Data = (List<object>)m_DataDic[JsonKey.Data];

		// An empty page stops fetching, resets the page to 1 and shows the cached items.
		if(m_Data.Count == 0) {
			m_bRefreshFlag = false;
			m_nCallCnt = 1;
			set_GuildList();
			return;
		}
		
		m_TempList.Clear();
		for(int i = 0; i < m_Data.Count; i++) {		// 리스트 만들기
			List<object> ListData = (List<object>)m_Data[i];
			make_GuildListItem(ListData, i);
		}
		
		// The first three items by RcmdGuildListCompare_1 lead, and the rest follow in
		// RcmdGuildListCompare_2 order. With 10 results that is 3 plus 7, appended after earlier
		// pages; fewer than three results are all taken by the first sort.
		m_TempList.Sort(new RcmdGuildListCompare_1());
		for(int i = 0; i < 3; i++) {
			if(m_TempList.Count != 0) {
				m_aGuildListItem.Add(m_TempList[0]);
				m_TempList.Remove(m_TempList[0]);
			}
		}
		
		m_TempList.Sort(new RcmdGuildListCompare_2());
		for(int i = 0; i < m_TempList.Count; i++) {
			m_aGuildListItem.Add(m_TempList[i]);
		}
		
		set_GuildList();						// 리스트 설정
	}
	
	void make_GuildListItem(List<object> data, int _idx) {
		GameObject m_Obj = GameObject.Instantiate(Resources.Load("UI_RH/ListItem/GuildListItem")) as GameObject;
		GuildListItem m_Item = m_Obj.GetComponent<GuildListItem>();
		m_Item.transform.parent = m_ListTr;
		m_Item.set_Data(data);
		
		m_TempList.Add(m_Item);
	}
	
	Vector3 get_Position(int _idx) {
		// Rows go downward from y 166 in steps of 120, so slot 3 sits at 166 - 360 = -194.
		float m_fPosY = START_Y - (TERM * _idx);
		Vector3 m_vPosition = new Vector3(0f, m_fPosY, 0f);
		return m_vPosition;
	}

	///////////////////////////////////////////
	// Tap

	void GuildMenuBtnUI (tk2dUIItem item) {
		// The second tab button opens creation; any other tab selects search.
		if(item == m_MenuTapBtn[1]) {
			set_GuildMenu(GuildMenuType.GuildMake);
		} else {
			set_GuildMenu(GuildMenuType.GuildSearch);
		}
	}
	
	void set_GuildMenu (GuildMenuType _type) {
		if(_type == m_MenuType)
			return;
		
		m_MenuType = _type;
		for(int i = 0; i < m_MenuObj.Length; i++) {
			// Tab i is shown and highlighted when i equals the enum value. So m_MenuObj and
			// m_MenuBtnBack must follow GuildMenuType order (search 0, make 1), and m_MenuBtnBack
			// must be at least as long as m_MenuObj.
			m_MenuObj[i].SetActive(i == (int)m_MenuType ? true : false);
			m_MenuBtnBack[i].SetSprite(i == (int)m_MenuType ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);
		}
		
		if(m_MenuType == GuildMenuType.GuildMake)
			init_MakeGuild();
	}
	
	///////////////////////////////////////////
	// Refresh Btn

	/// <summary>
	/// Refresh.
	/// </summary>
	void Refresh () {
		
		// Any shown search result is removed before paging.
		if(m_SearchListItem != null) {			// 길드 검색 초기화
			GameObject.Destroy(m_SearchListItem.gameObject);
			m_SearchListItem = null;
		}
		
		m_nCallCnt++;
		
		// While fetching is on, the next page comes from the server; otherwise the cached list is
		// paged locally.
		if(m_bRefreshFlag) {
			NetManager.instance.SendRecommendGuildList(m_nCallCnt, RecommendGuildListReceive);	// 추천길드 리스트 Send
		} else {
			set_GuildList();
		}
	}
	
	///////////////////////////////////////////
	// Guild List

	void set_GuildList () {
		
		m_SearchText.inputLabel.text = string.Empty;
		m_SearchText.emptyDisplayLabel.text = TextData.GuildUIText[4];
		
		int m_ListCnt = 0;
		
		for (int i = 0; i < m_aGuildListItem.Count; i++) {
			// Page n shows indices (n-1)*10 through n*10-1 in slots 0 to 9. For example, page 2
			// shows items 10 to 19.
			if((m_nCallCnt - 1) * PageViewCount <= i && m_nCallCnt * PageViewCount > i) {
				m_aGuildListItem[i].gameObject.SetActive(true);
				m_aGuildListItem[i].transform.localPosition = get_Position(i - ((m_nCallCnt - 1) *PageViewCount));
				m_ListCnt++;
			} else {
				m_aGuildListItem[i].gameObject.SetActive(false);
			}
		}
		
		// When the cache has items but none fall in the current window, Refresh advances a page.
		// An empty cache skips this, so it does not loop.
		if(m_aGuildListItem.Count != 0 && m_ListCnt == 0) {
			Refresh();
			return;
		}

		m_Scroll.ContentLength = TERM * m_ListCnt + 15;
		
		// Once the last cached page is shown and fetching has stopped, the page is set to 0 so the
		// next Refresh wraps to page 1. With 25 items, page 3 shows 20 to 24, and the next Refresh
		// goes back to 0 to 9.
		if(m_aGuildListItem.Count <= m_nCallCnt * PageViewCount && !m_bRefreshFlag) {
			m_nCallCnt = 0;
		}
	}

	/// <summary>
	/// Guilds the search btn.
	/// </summary>
	void GuildSearch () {
		// Non-empty text hides every list item before sending; empty text only shows an alert.
		if(!string.IsNullOrEmpty(m_SearchText.Text)) {		// 검색 값 있는경우
			for(int j = 0; j < m_aGuildListItem.Count; j++) {
				m_aGuildListItem[j].gameObject.SetActive(false);
			}
			NetManager.instance.SendGuildSearch(m_SearchText.Text, GuildSearchReceive);
		} else {
			PopUpManager.instance.addAlertPopDialog(TextData.GuildUIText[17]);
		}
	}
	
	void GuildSearchReceive (Dictionary<string, object> data) {
		Dictionary<string, object> m_DataDic = JsonDecode.toDic(JsonKey.GudInfo, data);
		List<object> ListData = (List<object>)m_DataDic[JsonKey.Data];
		
		// Only one search result exists at a time. The previous one is destroyed before the new
		// item takes slot 0 with the first returned entry.
		if(m_SearchListItem != null) {			// 길드 검색 초기화
			GameObject.Destroy(m_SearchListItem.gameObject);
			m_SearchListItem = null;
		}
		GameObject m_Obj = GameObject.Instantiate(Resources.Load("UI_RH/ListItem/GuildListItem")) as GameObject;
		m_SearchListItem = m_Obj.GetComponent<GuildListItem>();
		m_SearchListItem.transform.parent = m_ListTr;
		m_SearchListItem.transform.localPosition = get_Position(0);
		m_SearchListItem.set_Data((List<object>)ListData[0]);
	
		m_Scroll.ContentLength = 0;
	}
	
	///////////////////////////////////////////
	// Guild Make

	/// <summary>
	/// 길드 생성 기본 정보 설정
	/// </summary>
	void init_MakeGuild () {
		
		m_MakeCost.text = m_CreateGuildCost.ToString();
		
		m_NameInputText.emptyDisplayLabel.text = TextData.GuildUIText[9];
		m_IntroInputText.emptyDisplayLabel.text = TextData.GuildUIText[10];
		
		m_GuildMakeInfoText.text = TextData.FormatText(TextData.GuildUIText[8], m_CreateGuildCost);
	}
	
	void GuildMakeBtnUI () {
		// The create request is sent only when checkPlayerPoint accepts the gold cost.
		if(UserMain.instance.checkPlayerPoint(MoneyType.Gold, m_CreateGuildCost)) {
			NetManager.instance.SendCreateGuild(m_NameInputText.inputLabel.text, m_IntroInputText.inputLabel.text, CreateGuildReceive);							// 길드 생성 Send
		}
	}
	
	void CreateGuildReceive (Dictionary<string, object> data) {
		UserMain.instance.GuildIdx = JsonDecode.toInt(JsonKey.GudIdx, data);
		// Gold is set from the server's value. Then the UI stack is released, brought in and
		// dismissed before GuildMain is added.
		UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, data));
		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
		UIManager.instance.Dismiss_AllUI();
		UIManager.instance.addBotUIMenu(UI_InfoType.GuildMain);
	}
}
