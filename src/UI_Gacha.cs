/*
 * Runs a draw screen. Each frame it refreshes the Gold and GoBell buttons from ticket counts and
 * free-draw times. A button press sends a draw request, and the reply becomes hidden icon objects
 * that are revealed one by one through chained tweens. A single set of fields (UpdateAnimation,
 * idx, delay, EndCheckCnt, GetUnit) ties Update, the tween callbacks and the popup callbacks
 * together. A unit result pauses the reveal until its popup closes, and the OK or re-draw buttons
 * appear only after every icon has finished its flip. The flow runs Gacha → SendDrawItem →
 * FirstDrawItemReceiveDel → DrawItemReceiveDel → GachaAnimationStart → Update → EndAnimation, and
 * then OkTouchEvent or ReGacha.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UI_Gacha : UIBase
{
	/// <summary>
	/// The order must match aniName, because set_AniState indexes it by (int)state: Start→"Action",
	/// IDLE→"Idle", GoldOpen→"Book_open_R", DiaOpen→"Book_open_L", GoldOpenIDLE→"Book_idle_R",
	/// DiaOpenIDLE→"Book_idle_L". None has index 6, which has no name, so it serves only as the
	/// initial value and is never passed to set_AniState.
	/// </summary>
	private enum GachaAniState
	{
		Start,
		IDLE,
		GoldOpen,
		DiaOpen,
		GoldOpenIDLE,
		DiaOpenIDLE,
		None
	}
	private GachaAniState aniState { get { return m_AniState; } }

	public Animation m_GachaAni;

	private GachaAniState m_AniState = GachaAniState.None;
	/// <summary>
	/// One-shot states play once and loop states repeat. Update watches the one-shot states and
	/// moves each to its matching idle once the clip stops playing, so Start becomes IDLE, GoldOpen
	/// becomes GoldOpenIDLE and DiaOpen becomes DiaOpenIDLE.
	/// </summary>
	private void set_AniState(GachaAniState _state)
	{
		m_AniState = _state;
		switch (aniState)
		{
			case GachaAniState.Start:
			case GachaAniState.GoldOpen:
			case GachaAniState.DiaOpen:
				m_GachaAni.wrapMode = WrapMode.Once;
				break;
			case GachaAniState.IDLE:
			case GachaAniState.GoldOpenIDLE:
			case GachaAniState.DiaOpenIDLE:
				m_GachaAni.wrapMode = WrapMode.Loop;
				break;
		}
		m_GachaAni.CrossFade(aniName[(int)aniState]);
	}

	/// <summary>
	/// Clip names indexed by GachaAniState; the entries line up one-to-one with the first six enum
	/// values.
	/// </summary>
	private string[] aniName = new string[] { "Action", "Idle", "Book_open_R", "Book_open_L", "Book_idle_R", "Book_idle_L" };

	//위치 보정 값. 1열 시작위치부터 간격
	private const float START_X = -240f;
	/// <summary>
	/// Icon grid used by get_Position: five columns 120 apart starting at x = -240, so the columns
	/// are -240, -120, 0, 120 and 240, with rows stepping 150 downward.
	/// </summary>
	private const float TERM_X = 120f;
	private const float START_Y = 0f;
	private const float TERM_Y = 150f;

	/// <summary>
	/// Event deadline as it stood before the latest server update. EndAnimation compares it with
	/// the current time to detect that a new event period began during this draw.
	/// </summary>
	System.DateTime m_PreMonEv4Time;

	//갯챠 처리. 타입과 카운트를 넣어준후 캡슐화
	private MoneyType m_GachaType;
	/// <summary>
	/// m_GachaCount is 1 or 10 and decides how results are split between the list and the bonus.
	/// m_CheckPoint is the price passed to checkPlayerPoint.
	/// </summary>
	private int m_GachaCount;
	private int m_CheckPoint;

	/// <summary>
	/// The title z moves to -800 for GoBell draws in GachaAnimationStart and is put back to -5 by
	/// set_GachaUI.
	/// </summary>
	private Vector3 TitlePosNormal = new Vector3(0f, 112, -5);
	private Vector3 TitlePosFront = new Vector3(0f, 112, -800);
	public GameObject m_TitleObject;

	private Vector3 BookEffectPos = new Vector3(0, -280f, -200);

	/// <summary>
	/// Local mileage counter, seeded from GachaMileageGauge. Update adds one per revealed GoBell
	/// icon, and when it equals GACHA_MAXGAGECOUNT the bonus icon is revealed and the counter
	/// returns to 0.
	/// </summary>
	private int m_nMileage;
	public tk2dUIProgressBar m_MileageBar;
	public TextMesh m_MileageText;

	public GameObject m_HideObj;			// 애니메이션 진행시 UI가 사라짐.
	//골드 갯챠 부분
	public TextLabel m_GoldGachaGuide;
	public TextMesh m_GoldGachaTime;
	public tk2dUIItem m_GoldGacha_1;
	public TextMesh m_NeedGold_1;
	public tk2dUIItem m_GoldGacha_10;
	public TextMesh m_NeedGold_10;
	public GameObject m_goldSaleMark;
	/// <summary>
	/// Remembers the previous frame's free state so Update rewrites the price text and position
	/// only when that state changes.
	/// </summary>
	private bool m_FreeGoldGacha = false;

	//다이아 갯챠 부분
	public TextLabel m_DiaGachaGuide;
	public TextMesh m_DiaGachaTime;
	public tk2dUIItem m_DiaGacha_1;
	public TextMesh m_NeedDiamond_1;
	public tk2dUIItem m_DiaGacha_10;
	public TextMesh m_NeedDiamond_10;
	private bool m_FreeDiaGacha = false;
	public GameObject m_GoBellDrawSaleIcon;

	public GameObject m_Mask;			//컨테이너.	가챠를 돌린후 결과들이 모여있는곳

	public tk2dUIItem m_ReGachaBtn;			//재구매 버튼
	public tk2dSprite m_ReGachaText;           //재구매 텍스트
	public TextMesh m_ReGachaPrice;          //재구매 가격
	public tk2dSprite m_ReGachaIcon;          //재구매 아이콘
	public tk2dSprite m_ReGachaSaleMark;				// 세일마크

	public tk2dUIItem m_OKBtn;				//확인 버튼

	public GameObject m_FirstGobellObj;		// 고벨 1회 무료 알림 오브젝트

	//몬스터 전격 4단계 이벤트 UiCtrl
	public GameObject m_MonEv4Obj;
	public TextMesh m_MonEv4TimeText;
	/// <summary>
	/// Prevents a second countdown coroutine; set_ActiveMonEv4Obj starts one only on a
	/// false-to-true change.
	/// </summary>
	private bool m_bMonEv4Active;
	private System.TimeSpan m_MonEv4TimeSpan;

	//보너스 유닛 처리
	private Item_IconObj m_GachaBonusUnit;
	private GameObject m_GachaBonusUnitObj;
	private bool m_bBonusGacha;

	/// <summary>
	/// The gauge value shown on screen. It advances in GageBarStartAnimation and is reset in
	/// GetUnitPopEndDel, and Update eases the bar toward CurrentGauge / GACHA_MAXGAGECOUNT.
	/// </summary>
	private int CurrentGauge;

	//갯챠 리스트의 부모
	public Transform m_GachaListTr;

	/// <summary>
	/// Parallel lists: entry i of m_GachaObjList is the GameObject of entry i of m_GachaList, and
	/// Update indexes both with idx.
	/// </summary>
	private List<Item_IconObj> m_GachaList = new List<Item_IconObj>();
	private List<GameObject> m_GachaObjList = new List<GameObject>();

	/// <summary>
	/// All four draw buttons share one handler, and Gacha tells them apart by comparing the sender
	/// reference.
	/// </summary>
	void Start()
	{
		m_GoldGacha_1.OnClickUIItem += Gacha;
		m_GoldGacha_10.OnClickUIItem += Gacha;
		m_DiaGacha_1.OnClickUIItem += Gacha;
		m_DiaGacha_10.OnClickUIItem += Gacha;

		m_ReGachaBtn.OnClick += ReGacha;
		m_OKBtn.OnClick += OkTouchEvent;

		TutoManager.instance.BtnAdd(34, m_DiaGacha_1.gameObject);
		TutoManager.instance.BtnAdd(35, m_OKBtn.gameObject);
	}

	/// <summary>
	/// The flag is updated after the check, so only the first activation starts the countdown
	/// coroutine and fills in the text at once.
	/// </summary>
	public void set_ActiveMonEv4Obj(bool _bActive)
	{
		m_MonEv4Obj.SetActive(_bActive);

		if (!m_bMonEv4Active && _bActive)
		{
			StartCoroutine(update_MonEv4Time());
			set_MonEv4TimeText();
		}
		m_bMonEv4Active = _bActive;
	}

	/// <summary>
	/// Refreshes the text every 0.5 s and ends by hiding the event object once the deadline has
	/// passed, which also clears m_bMonEv4Active.
	/// </summary>
	IEnumerator update_MonEv4Time()
	{
		// 남은 시간 갱신
		while (true)
		{
			if (TimeManager.instance.Now > UserMain.instance.MonEv4GageTm)
			{
				set_ActiveMonEv4Obj(false);
				break;
			}

			set_MonEv4TimeText();
			yield return new WaitForSeconds(0.5f);
		}
	}

	void set_MonEv4TimeText()
	{
		// 남은 시간 텍스트 처리
		m_MonEv4TimeSpan = UserMain.instance.MonEv4GageTm - TimeManager.instance.Now;
		// Only the Minutes and Seconds components of the remaining span are formatted, each with
		// TextData.TimeNumFormat.
		m_MonEv4TimeText.text = TextData.FormatText(TextData.StatInfoText[12]
												   , m_MonEv4TimeSpan.Minutes.ToString(TextData.TimeNumFormat)
												   , m_MonEv4TimeSpan.Seconds.ToString(TextData.TimeNumFormat));
	}

	/// <summary>
	/// The first entry builds the whole UI and starts the countdown if the event deadline is still
	/// ahead. Later entries clear m_bMonEv4Active first so the call counts as a fresh activation
	/// and the countdown restarts, then replay the Start clip.
	/// </summary>
	public override void BringIn()
	{
		UIManager.instance.hide_BotBtn(true);

		base.BringIn();
		UIManager.instance.set_AllUI();

		if (!m_bInit)
		{
			m_bInit = true;
			set_GachaUI();

			if(TimeManager.instance.Now < UserMain.instance.MonEv4GageTm)
			{
				m_PreMonEv4Time = UserMain.instance.MonEv4GageTm;
				set_ActiveMonEv4Obj(true);
			}
		}
		else
		{
			if(m_bMonEv4Active)
			{
				m_bMonEv4Active = false;
				set_ActiveMonEv4Obj(true);
			}
			set_AniState(GachaAniState.Start);
		}
	}

	public override void backPopUp()
	{
		base.backPopUp();
	}

	/// <summary>
	/// Does three jobs each frame: advances the book animation states, drives the icon reveal and
	/// the gauge, and refreshes both button panels.
	/// </summary>
	void Update()
	{
		switch (aniState)
		{
			case GachaAniState.Start:
				if (!m_GachaAni.isPlaying)
					set_AniState(GachaAniState.IDLE);
				break;
			case GachaAniState.DiaOpen:
				if (!m_GachaAni.isPlaying)
					set_AniState(GachaAniState.DiaOpenIDLE);
				break;
			case GachaAniState.GoldOpen:
				if (!m_GachaAni.isPlaying)
					set_AniState(GachaAniState.GoldOpenIDLE);
				break;
		}

		// RunTime grows by deltaTime and is used as the Lerp factor. Mathf.Lerp clamps the factor
		// at 1, so after about one second the bar equals the target exactly and the equality check
		// stops the easing.
		if (GaugeUpdate && m_GachaType == MoneyType.GoBell)
		{
			RunTime += Time.deltaTime * 1.0f;	
			m_MileageBar.Value = Mathf.Lerp(m_MileageBar.Value , (float)CurrentGauge / (float)DefineClass.GACHA_MAXGAGECOUNT , RunTime);
			if (m_MileageBar.Value == (float)CurrentGauge / (float)DefineClass.GACHA_MAXGAGECOUNT)
				GaugeUpdate = false;

		}
		//골드 갯챠후 해금 애니 처리
		if (UpdateAnimation && m_nMileage == DefineClass.GACHA_MAXGAGECOUNT && m_GachaType == MoneyType.GoBell)
		{
			// A unit result stops further reveals after this one. EndAnimation shows its popup,
			// and GetUnitPopEndDel resumes the reveal.
			if (m_GachaBonusUnit.isUnit)
			{
				UpdateAnimation = false;
				GetUnit = true;
			}

			delay += 1;
			m_GachaBonusUnitObj.SetActive(true);
			AnimateScale.Do(m_GachaBonusUnitObj, EZAnimation.ANIM_MODE.FromTo, new Vector3(0f, 0f, 1f),			new Vector3(1.2f, 1.2f, 1f), EZAnimation.linear, 0.15f, 0.2f + delay);
			AnimateScale.Do(m_GachaBonusUnitObj, EZAnimation.ANIM_MODE.FromTo, new Vector3(1.2f, 1.2f, 1f),		Vector3.one,				EZAnimation.linear, 0.35f, 0.35f + delay);
			AnimateRotationEuler.Do(m_GachaBonusUnitObj, EZAnimation.ANIM_MODE.FromTo, new Vector3(0f, 180f, 0f), new Vector3(0f, 180f, 360f), EZAnimation.linear, 0.45f, delay, null, PlayGachaBonusPosEffect);
			AnimatePosition.Do(m_GachaBonusUnitObj, EZAnimation.ANIM_MODE.FromTo, new Vector3(20, -260f, -1000f), get_Position(-1), EZAnimation.expInOut, 0.7f, delay, BonusItemGachaEffect, OpenBonusAnimation);

			m_nMileage = 0;
			m_bBonusGacha = true;
		}

		//갯챠 애니 처리
		if (UpdateAnimation && idx < m_GachaList.Count)
		{
			if (m_GachaList[idx].isUnit)
			{
				UpdateAnimation = false;
				GetUnit = true;
			}

			// A single result flies to get_Position(2), which is x = -240 + 120×2 = 0 and y = 0,
			// so it lands in the centre.
			if(m_GachaList.Count <= 1)
			{
				m_GachaObjList[idx].SetActive(true);
				AnimateScale.Do(m_GachaObjList[idx], EZAnimation.ANIM_MODE.FromTo, new Vector3(0f, 0f, 1f), new Vector3(1.2f, 1.2f, 1f), EZAnimation.linear, 0.15f, 0.2f + delay);
				AnimateScale.Do(m_GachaObjList[idx], EZAnimation.ANIM_MODE.FromTo, new Vector3(1.2f, 1.2f, 1f), Vector3.one, EZAnimation.linear, 0.35f, 0.35f + delay);
				AnimateRotationEuler.Do(m_GachaObjList[idx], EZAnimation.ANIM_MODE.FromTo, new Vector3(0f, 180f, 0f), new Vector3(0f, 180f, 360f), EZAnimation.linear, 0.45f, delay, null, PlayGachaListPosEffect);
				AnimatePosition.Do(m_GachaObjList[idx], EZAnimation.ANIM_MODE.FromTo, new Vector3(20, -260f, -1000f), get_Position(2), EZAnimation.expInOut, 0.7f, delay, null, OpenAnimation);
			}
			else
			{
				// Each multi-result icon starts 0.1 s after the previous one. From set_GachaUI's
				// 1.8 the first starts at 1.9, the second at 2.0, and so on.
				delay += 0.1f;
				m_GachaObjList[idx].SetActive(true);
				AnimateScale.Do(m_GachaObjList[idx], EZAnimation.ANIM_MODE.FromTo, new Vector3(0f, 0f, 1f), new Vector3(1.2f, 1.2f, 1f), EZAnimation.linear, 0.15f, 0.2f + delay);
				AnimateScale.Do(m_GachaObjList[idx], EZAnimation.ANIM_MODE.FromTo, new Vector3(1.2f, 1.2f, 1f), Vector3.one, EZAnimation.linear, 0.35f, 0.35f + delay);
				AnimateRotationEuler.Do(m_GachaObjList[idx], EZAnimation.ANIM_MODE.FromTo, new Vector3(0f, 180f, 0f), new Vector3(0f, 180f, 360f), EZAnimation.linear, 0.45f, delay, null, PlayGachaListPosEffect);
				// Rows are used only for 10-result draws. With any other count every icon stays on
				// y = 0.
				AnimatePosition.Do(m_GachaObjList[idx], EZAnimation.ANIM_MODE.FromTo, new Vector3(20, -260f, -1000f), get_Position(idx, m_GachaList.Count == 10), EZAnimation.expInOut, 0.7f, delay, null, OpenAnimation);
			}

			// GoBell icons count toward mileage. Because the bonus check runs before this block,
			// the bonus launches on the following frame.
			idx++;

			if (m_GachaType == MoneyType.GoBell)
				m_nMileage++;
		}

		//갯챠 버튼 처리
		GoldTime = UserMain.instance.GoldGachaTime;
		// Three gold cases: no DwTk at all; DwTk with either the free time reached or at least 5
		// points; otherwise a countdown to GoldTime.
		if (UserMain.instance.playerPoint(MoneyType.DwTk) <= 0)
		{
			//티켓이 다 떨어졌을때
			m_GoldGachaTime.text = TextData.GachaUIText[1];
			m_FreeGoldGacha = false;
			setGold10(false);
		}
		else if (TimeManager.instance.Now >= GoldTime || UserMain.instance.playerPoint(MoneyType.DwTk) >= 5)
		{
			//티켓이 있고 하루가 지났을때
			ticketString = TextData.FormatText(TextData.StatInfoText[11], UserMain.instance.playerPoint(MoneyType.DwTk), 5);
			m_GoldGachaTime.text = TextData.FormatText(TextData.StatInfoText[0], TextData.GachaUIText[0], ticketString);

			if (!m_FreeGoldGacha)
			{
				m_NeedGold_1.text = TextData.GachaUIText[7];
				m_NeedGold_1.transform.localPosition = new Vector3(25f, 0f, -5f);
				// The 10-draw button is labelled free only when at least 14 DwTk points are held,
				// which is the same threshold Gacha uses to send a 10-draw as free.
				setGold10(UserMain.instance.playerPoint(MoneyType.DwTk) >= 14);
			}

			m_FreeGoldGacha = true;
		}
		else
		{
			TimeSpan ts = GoldTime - TimeManager.instance.Now;
			m_GoldGachaTime.text = TextData.FormatText(TextData.GachaUIText[2], ts.Hours, ts.Minutes, ts.Seconds);

			if (m_FreeGoldGacha)
			{
				m_NeedGold_1.text = DefineClass.GACHA_GOLD.ToString();
				m_NeedGold_1.transform.localPosition = new Vector3(40f, 0f, -5f);
				setGold10(false);
			}

			m_FreeGoldGacha = false;
		}

		//다이아 갯챠 버튼 처리
		System.DateTime FreeTmpTime = UserMain.instance.GoBellGachaTime;
		// With at least one DiaDwTk ticket, the label adds 1 when the free time has been reached.
		// For example, 2 tickets with the free time passed shows 3.
		if (UserMain.instance.playerPoint(MoneyType.DiaDwTk) >= 1)
		{
			int isTicketGacha = TimeManager.instance.Now >= FreeTmpTime ? 1 : 0;
			m_DiaGachaTime.text = TextData.FormatText(TextData.StatInfoText[0], TextData.GachaUIText[0], UserMain.instance.playerPoint(MoneyType.DiaDwTk) + isTicketGacha);
			m_NeedDiamond_1.text = TextData.GachaUIText[7];
			m_NeedDiamond_1.transform.localPosition = new Vector3(25f, 0f, -5f);
			m_GoBellDrawSaleIcon.SetActive(false);
		}
		else if (TimeManager.instance.Now >= FreeTmpTime)
		{
			m_DiaGachaTime.text = TextData.GachaUIText[0];
			if (!m_FreeDiaGacha)
			{
				m_NeedDiamond_1.text = TextData.GachaUIText[7];
				m_NeedDiamond_1.transform.localPosition = new Vector3(25f, 0f, -5f);
				m_GoBellDrawSaleIcon.SetActive(false);
			}

			m_FreeDiaGacha = true;

			// The first-draw notice is hidden once a free GoBell draw is available.
			m_FirstGobellObj.SetActive(false);
		}
		else
		{
			TimeSpan ts = FreeTmpTime - TimeManager.instance.Now;
			// (int)TotalHours keeps every hour, so 30 h 5 m 2 s shows 30, 5, 2 rather than
			// wrapping at a day.
			m_DiaGachaTime.text = TextData.FormatText(TextData.GachaUIText[2], (int)ts.TotalHours, ts.Minutes, ts.Seconds);
			if (m_FreeDiaGacha)
			{
				m_NeedDiamond_1.text = DefineClass.GACHA_DIA.ToString();
				m_NeedDiamond_1.transform.localPosition = new Vector3(40f, 0f, -5f);
			}
			m_FreeDiaGacha = false;
		}
	}

	//유닛의 위치
	private Vector3 listIconPos = new Vector3(0, 0, -1000f);
	private Vector3 get_Position(int _idx, bool _bGoldMulti = false)
	{
		if(_idx == -1)
		{
			listIconPos.x = 0;
			listIconPos.y = 205f;
		}
		else
		{
			int index = _idx % 5;
			int line = _idx / 5;

			listIconPos.x = START_X + (TERM_X * index);
			listIconPos.y = _bGoldMulti ? START_Y - (TERM_Y * line) : 0;
		}

		return listIconPos;
	}

	/// <summary>
	/// 갯챠 UI 셋팅 함수
	/// </summary>
	private void set_GachaUI()
	{
		m_TitleObject.transform.localPosition = TitlePosNormal;
		// CurrentGauge and m_nMileage both restart from the stored gauge, so the local counts from
		// the last reveal are discarded.
		CurrentGauge = m_nMileage = UserMain.instance.GachaMileageGauge;
		float mileage = (float)CurrentGauge / (float)DefineClass.GACHA_MAXGAGECOUNT; 
		m_MileageBar.Value = mileage;
		m_MileageText.text = string.Format(TextData.StatInfoText[9], UserMain.instance.GachaMileageGauge,DefineClass.GACHA_MAXGAGECOUNT);

		// Bit 1 of FirstDrawItem marks the gold first draw and bit 0 the GoBell first draw. For
		// example, FirstDrawItem = 2 gives gold true and GoBell false.
		bool isGoldFirst = (UserMain.instance.FirstDrawItem >> 1 & 1) != 0;
		bool isDiaFirst = (UserMain.instance.FirstDrawItem & 1) != 0;

		m_GoldGachaGuide.text = isGoldFirst ? TextData.GachaUIText[8] : TextData.GachaUIText[4];
		m_DiaGachaGuide.text = isDiaFirst ? TextData.GachaUIText[9] : TextData.GachaUIText[5];

		m_FirstGobellObj.SetActive(isDiaFirst && !TutoManager.instance.IsPlay);

		m_NeedGold_1.text = DefineClass.GACHA_GOLD.ToString();
		m_NeedGold_10.text = DefineClass.GACHA_GOLD_MULTI.ToString();
		// A nonzero SaleGoBellDrawItem shows half of GACHA_DIA, using integer division.
		m_NeedDiamond_1.text = UserMain.instance.SaleGoBellDrawItem == 0 ? DefineClass.GACHA_DIA.ToString() : (DefineClass.GACHA_DIA / 2).ToString();
		m_NeedDiamond_10.text = DefineClass.GACHA_DIA_MULTI.ToString();

		m_GoBellDrawSaleIcon.SetActive(UserMain.instance.SaleGoBellDrawItem == 1);

		m_FreeGoldGacha = false;
		m_FreeDiaGacha = false;

		// The first call plays the Start clip; later calls go straight to the looping idle clip.
		set_AniState(aniState == GachaAniState.None ? GachaAniState.Start : GachaAniState.IDLE);
		UpdateAnimation = false;

		// Resets the reveal cursor. A delay of 1.8 lets the book opening play before the first
		// icon flies.
		idx = 0;
		delay = 1.8f;
		EndCheckCnt = 0;
	}

	/// <summary>
	/// Switches the 10-draw gold price between the free label and GACHA_GOLD_MULTI, and hides the
	/// sale mark while free.
	/// </summary>
	private void setGold10(bool isFree)
	{
		m_goldSaleMark.SetActive(!isFree);
		m_NeedGold_10.text = isFree ? TextData.GachaUIText[7] : DefineClass.GACHA_GOLD_MULTI.ToString();
	}

	//갯챠 버튼 클릭
	private void Gacha(tk2dUIItem _Btn)
	{
		if (_Btn == m_GoldGacha_1)
		{
			m_GachaType = MoneyType.Gold;
			m_GachaCount = 1;
			m_CheckPoint = DefineClass.GACHA_GOLD;
		}
		else if (_Btn == m_GoldGacha_10)
		{
            m_GachaType = MoneyType.Gold;
			m_GachaCount = 10;
			m_CheckPoint = DefineClass.GACHA_GOLD_MULTI;
                
        }
		else if (_Btn == m_DiaGacha_1)
		{
            m_GachaType = MoneyType.GoBell;
			m_GachaCount = 1;
			m_CheckPoint = UserMain.instance.SaleGoBellDrawItem == 0 ? DefineClass.GACHA_DIA : (DefineClass.GACHA_DIA / 2);
                    
        }
		else if (_Btn == m_DiaGacha_10)
		{
            m_GachaType = MoneyType.GoBell;
			m_GachaCount = 10;
			m_CheckPoint = DefineClass.GACHA_DIA_MULTI;
                    
        }

		// 고벨 티켓 우선 사용
		if(m_GachaType == MoneyType.GoBell && m_GachaCount == 1 && UserMain.instance.playerPoint(MoneyType.DiaDwTk) >= 1)
		{
			NetManager.instance.SendDrawItem(1, false, MoneyType.GoBell, 0, FirstDrawItemReceiveDel);
		}
		else
		{
			// Free applies only to single draws, so a 10-draw is never flagged free by the timer.
			bool isFree = (m_GachaType == MoneyType.Gold ? m_FreeGoldGacha : m_FreeDiaGacha) && (m_GachaCount == 1);
			if (isFree || TutoManager.instance.IsPlay)		//무료인 경우
			{
				NetManager.instance.SendDrawItem(m_GachaCount, isFree, m_GachaType, 0, FirstDrawItemReceiveDel);
			}
			else if (m_GachaType == MoneyType.Gold && m_GachaCount == 10 && UserMain.instance.playerPoint(MoneyType.DwTk) >= 14)
			{
				// 무료 갯챠 최소 필요 수량 이상인 경우
				NetManager.instance.SendDrawItem(m_GachaCount, true, m_GachaType, 0, FirstDrawItemReceiveDel);
			}
			else if (UserMain.instance.checkPlayerPoint(m_GachaType, m_CheckPoint))		//돈이 검사라서 돈 적을시 당연히 리턴됨으로 볼필요가 없는 코드
			{
				NetManager.instance.SendDrawItem(m_GachaCount, isFree, m_GachaType, 0, FirstDrawItemReceiveDel);
			}
		}
	}

	/// <summary>
	/// Reply for a draw from the main screen. It builds the icons first, then plays the book
	/// opening and starts the reveal sequence.
	/// </summary>
	void FirstDrawItemReceiveDel(Dictionary<string, object> data)
	{
		DrawItemReceiveDel(data);

		set_AniState(m_GachaType == MoneyType.Gold ? GachaAniState.GoldOpen : GachaAniState.DiaOpen);
		StartCoroutine(GachaAnimationStart());
	}

	/// <summary>
	/// Reply for a re-draw. It skips the book intro and the mask setup, since OKBtnEvent(true) left
	/// the mask showing, and starts reveals at once with no delay.
	/// </summary>
	void ReDrawItemReceiveDel(Dictionary<string, object> data)
	{
		DrawItemReceiveDel(data);

		m_OKBtn.gameObject.SetActive(false);
		m_ReGachaBtn.gameObject.SetActive(false);
		m_UIAniState = UIAniState.Run;
		UpdateAnimation = true;
		SoundManager.instance.playFxSound(SoundIndex.Gacha_start);
		idx = 0;
		delay = 0f;

	}

	/// <summary>
	/// Applies the reply to UserMain: balances, free times, event deadline, gauge and sale flag. It
	/// then turns each log entry into an icon and applies the extra inventory lists. Log entries
	/// are [type, so, itemIdx, cnt], plus an evolution value when the type is Mon.
	/// </summary>
	void DrawItemReceiveDel(Dictionary<string, object> data)
	{
		if (TutoManager.instance.IsPlay)
			TutoManager.instance.TutoNext();

		UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, data));
		UserMain.instance.updateSeverPoint(MoneyType.GoBell, JsonDecode.toInt(JsonKey.GoBell, data));
		UserMain.instance.updateSeverPoint(MoneyType.DiaDwTk, JsonDecode.toInt(JsonKey.DiaDwTk, data));
		if (data.ContainsKey(JsonKey.FirstDrawItem))
		{
			UserMain.instance.FirstDrawItem = JsonDecode.toInt(JsonKey.FirstDrawItem, data);
		}
		if (data.ContainsKey(JsonKey.GoldFreeTime))
		{
			UserMain.instance.GoldGachaTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.GoldFreeTime, data));

		}
		if (data.ContainsKey(JsonKey.GoBellFreeTime))
		{
			UserMain.instance.GoBellGachaTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.GoBellFreeTime, data));
		}

		// 몬스터 전격 대작전 ev4 추가
		if(data.ContainsKey(JsonKey.MonEv4GageTm))
		{
			// 게이지 갱신 이전 시간 보관
			m_PreMonEv4Time = UserMain.instance.MonEv4GageTm;
			// 시간 갱신
			UserMain.instance.MonEv4GageTm = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.MonEv4GageTm, data));
		}

		UserMain.instance.GachaMileageGauge = JsonDecode.toInt(JsonKey.Gage, data);
		UserMain.instance.updateSeverPoint(MoneyType.DwTk, JsonDecode.toInt(JsonKey.GoldTwTk, data));
		UserMain.instance.SaleGoBellDrawItem = JsonDecode.toInt(JsonKey.SaleDrawGoBell, data);
	
		List<object> logList = JsonDecode.toList(JsonKey.Log, data);

		// Reset for each draw so that DrawMyUnitNotice runs at most once per result set.
		bNoticeFlg = false;
		for (int i = 0; i < logList.Count; ++i)
		{
			List<object> item = (List<object>)logList[i];
			MoneyType type = (MoneyType)Convert.ToInt32(item[0]);
			MoneyType so = (MoneyType)Convert.ToInt32(item[1]);

			int itemIdx = Convert.ToInt32(item[2]);
			int cnt = Convert.ToInt32(item[3]);

			ItemIconData data2 = null;

			if (type != MoneyType.Mon)
				data2 = new ItemIconData(type, itemIdx, 0);
			else
			{
				int evol = Convert.ToInt32(item[4]);
				data2 = new ItemIconData(itemIdx, so, evol);

				TutoManager.instance.DrawItemMonIdx = itemIdx;
				NetSockets.instance.CardBuyMessageSend(m_GachaType == MoneyType.Gold ? GatchaKIND.GOLD_DRAWITEM : GatchaKIND.CASH_DRAWITEM, itemIdx, evol);
			}

			// The log index i decides whether the icon joins the reveal list or becomes the bonus.
			make_GachaItemIcon(i, data2, cnt, type == MoneyType.Mon);
		}

		if (data.ContainsKey(JsonKey.PmtMtrLst))
		{
			List<object> pmtLst = JsonDecode.toList(JsonKey.PmtMtrLst, data);
			for (int j = 0; j < pmtLst.Count; ++j)
			{
				List<object> item2 = (List<object>)pmtLst[j];
				UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, Convert.ToInt32(item2[0]), Convert.ToInt32(item2[1]));
			}
		}

		if (data.ContainsKey(JsonKey.EtcItLst))
		{
			List<object> etcLst = JsonDecode.toList(JsonKey.EtcItLst, data);
			for (int j = 0; j < etcLst.Count; ++j)
			{
				List<object> item2 = (List<object>)etcLst[j];
				UserMain.instance.updateSeverPoint(MoneyType.EtcIt, Convert.ToInt32(item2[0]), Convert.ToInt32(item2[1]));
			}
		}

		if (data.ContainsKey(JsonKey.UpMtrLst))
		{
			List<object> upLst = JsonDecode.toList(JsonKey.UpMtrLst, data);
			for (int j = 0; j < upLst.Count; ++j)
			{
				List<object> item2 = (List<object>)upLst[j];
				UserMain.instance.updateSeverPoint(MoneyType.UpMtr, Convert.ToInt32(item2[0]), Convert.ToInt32(item2[1]));
			}
		}

		if (data.ContainsKey(JsonKey.MonLst))
		{
			List<object> monLst = JsonDecode.toList(JsonKey.MonLst, data);
			for (int j = 0; j < monLst.Count; ++j)
			{
				List<object> item = (List<object>)monLst[j];
				int unitID = Convert.ToInt32(item[0]);
				UserMain.instance.set_NewUnit(unitID, Convert.ToInt32(item[1]));

				// The set of new draw units keeps each unit ID only once.
				if (!GameData.GetGatchaNewUnit.Contains(unitID))
					GameData.GetGatchaNewUnit.Add(unitID);

				ThirdPartyManager.instance.sendUnitEvolution(unitID, Convert.ToInt32(item[1]));
			}
		}

		if (data.ContainsKey(JsonKey.SoStn))
		{
			var stone = JsonDecode.toList(JsonKey.SoStn, data);
			for(int i=0; i<stone.Count; i++)
			{
				var item = (List<object>) stone[i];
				UserMain.instance.updateSeverPoint(MoneyType.SoStn, Convert.ToInt32(item[0]), Convert.ToInt32(item[1]));

			}
		}
	}

	/// <summary>
	/// Icons start inactive at zero scale, and the tweens in Update grow them into view. For
	/// example, a 10-draw reply with 11 log entries puts indices 0 to 9 in the lists and index 10
	/// in the bonus.
	/// </summary>
	void make_GachaItemIcon( int _idx, ItemIconData _data, int _cnt , bool _isUnit)
	{
		Item_IconObj item = UIManager.instance.MakeItemIconObj(m_GachaListTr, Vector3.zero);
		item.transform.localScale = Vector3.zero;
		item.set_IconData(_data, null, _isUnit);
		item.set_HaveNum(_cnt);

		if (_data.type == MoneyType.Mon)
			item.hide_HaveNum(true);

		item.gameObject.SetActive(false);

		if(_idx < m_GachaCount)
		{
			m_GachaList.Add(item);
			m_GachaObjList.Add(item.gameObject);
		}
		else
		{
			m_GachaBonusUnit = item;
			m_GachaBonusUnitObj = m_GachaBonusUnit.gameObject;
		}
	}

	// Mask UI의 오브젝트들 On/Off스위칭 함수
	private void set_StartAniObject(bool _bAni)
	{
		m_HideObj.SetActive(!_bAni);
		m_Mask.SetActive(_bAni);
	}

	/// <summary>
	/// Hides both buttons until EndAnimation shows them again. It waits 0.5 s before the sound and
	/// book effect, then enables reveals in Update.
	/// </summary>
	IEnumerator GachaAnimationStart()
	{
		m_UIAniState = UIAniState.Run;

		if(m_GachaType == MoneyType.GoBell)
			m_TitleObject.transform.localPosition = TitlePosFront;

		m_OKBtn.gameObject.SetActive(false);
		m_ReGachaBtn.gameObject.SetActive(false);

		set_StartAniObject(true);
		yield return new WaitForSeconds(0.5f);

		SoundManager.instance.playFxSound(SoundIndex.Gacha_start);

		EffectManager.instance.addUIOneShotEffect("Book_00", m_Mask.transform, BookEffectPos);

		UpdateAnimation = true;
	}

	/// <summary>
	/// Spin-tween callback for listed icons. It adds a one-shot effect on that icon and restarts
	/// the gauge easing.
	/// </summary>
	void PlayGachaListPosEffect(EZAnimation _anim)
	{
		EffectManager.instance.addUIOneShotEffect("mix_GachaPosEffect", ((GameObject)_anim.GetSubject()).transform, new Vector3(0f, 0f, -10f));
		GageBarStartAnimation();
	}

	/// <summary>
	/// After the fly-in, the icon spins from 180° back to face front with a spring, and
	/// EndAnimation is passed as the callback.
	/// </summary>
	void OpenAnimation(EZAnimation _anim)
	{
		AnimateRotationEuler.Do((GameObject)_anim.GetSubject(), EZAnimation.ANIM_MODE.FromTo, new Vector3(0f, 180f, 0f), Vector3.zero, EZAnimation.spring, 0.5f, 0.5f, null, EndAnimation);
	}

	void PlayGachaBonusPosEffect(EZAnimation _anim)
	{
		EffectManager.instance.addUIOneShotEffect("mix_GachaPosEffect", ((GameObject)_anim.GetSubject()).transform, new Vector3(0f, 0f, -10f));
	}

	/// <summary>
	/// Same flip as OpenAnimation for the bonus icon, with BonusItemOpenEffect also passed as a
	/// callback.
	/// </summary>
	void OpenBonusAnimation(EZAnimation _anim)
	{
		AnimateRotationEuler.Do((GameObject)_anim.GetSubject(), EZAnimation.ANIM_MODE.FromTo, new Vector3(0f, 180f, 0f), Vector3.zero, EZAnimation.spring, 0.5f, 0.5f, BonusItemOpenEffect, EndAnimation);


	}

	void BonusItemGachaEffect(EZAnimation _anim)
	{
		EffectManager.instance.addUIOneShotEffect("BonusUnitEffect", m_Mask.transform, new Vector3(15f, -235f, -500f));
	}

	void BonusItemOpenEffect(EZAnimation _anim)
	{
		if (m_GachaBonusUnit != null)
			EffectManager.instance.addUIOneShotEffect("HorizonEffect", m_GachaBonusUnit.transform, new Vector3(0f, 0f, -10f));
	}

	/// <summary>
	/// Gold draws leave the gauge value unchanged but still restart the easing, which Update
	/// applies only for GoBell.
	/// </summary>
	void GageBarStartAnimation()
	{
		if (m_GachaType != MoneyType.Gold)
			CurrentGauge += 1;

		if (m_GachaType != MoneyType.Gold)
			m_MileageText.text = string.Format(TextData.StatInfoText[9], CurrentGauge, DefineClass.GACHA_MAXGAGECOUNT);

		RunTime = 0;
		GaugeUpdate = true;
	}

	/// <summary>
	/// Counts finished flips. When the count reaches the list size plus one for a bonus (for
	/// example 10 + 1 = 11 for a GoBell 10-draw with a bonus), it shows the buttons and prices the
	/// re-draw for the same type and count. A null animation still counts but skips the
	/// icon-specific steps.
	/// </summary>
	void EndAnimation(EZAnimation _anim)
	{
		Item_IconObj obj = null;
		if (_anim != null && _anim.GetSubject() != null)
		{
			obj = (_anim.GetSubject() as GameObject).GetComponent<Item_IconObj>();

			obj.set_GachaName(obj == m_GachaBonusUnit);
			obj.set_FrameEffect();
		}
		
		EndCheckCnt += 1;
		if (EndCheckCnt >= m_GachaList.Count + (m_bBonusGacha ? 1 : 0))
		{
			// The deadline was in the past before this draw and is in the future now, so the draw
			// started a new event period. The popup's Yes answer leads to OkTouchEvent.
			if(m_PreMonEv4Time < TimeManager.instance.Now && UserMain.instance.MonEv4GageTm > TimeManager.instance.Now)
			{
				set_ActiveMonEv4Obj(true);
				m_PreMonEv4Time = UserMain.instance.MonEv4GageTm;

				// 몬스터 이벤트 발생됨
				PopUpManager.instance.addPopDialog(PopUpUI.NormalPop,
				new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[53], MonEv4GageTmPopResult));
			}

			// Cleared here so the next draw's count starts from zero without a bonus.
			EndCheckCnt = 0;
			m_bBonusGacha = false;

			SoundManager.instance.playFxSound(SoundIndex.Gacha_result);
			m_OKBtn.gameObject.SetActive(true);
			m_ReGachaBtn.gameObject.SetActive(true);

			if (m_GachaCount == 10)
				m_ReGachaText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 106));
			else
				m_ReGachaText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 104));

			if (m_GachaType == MoneyType.Gold)
			{
				m_ReGachaIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 12));

				// 골드 뽑기 10회는 1회 처리방법과 다르다.
				if (m_GachaList.Count == 1)
				{
					if (UserMain.instance.playerPoint(MoneyType.DwTk) >= 5)
                    {
						m_ReGachaPrice.text = TextData.GachaUIText[7];
						m_ReGachaSaleMark.gameObject.SetActive(false);
					}
                    else
                    {
						m_ReGachaPrice.text = DefineClass.GACHA_GOLD.ToString();
						m_ReGachaSaleMark.gameObject.SetActive(false);
                    }
				}
				else
				{
					// The sale mark shows only while fewer than 14 DwTk points are held, which is
					// when the paid price is displayed.
					m_ReGachaSaleMark.gameObject.SetActive(UserMain.instance.playerPoint(MoneyType.DwTk) < 14);
					// 필요 수량보다 많음
					if (UserMain.instance.playerPoint(MoneyType.DwTk) >= 14)
					{
						m_ReGachaPrice.text = TextData.GachaUIText[7];
					}
					else
					{
						m_ReGachaPrice.text = DefineClass.GACHA_GOLD_MULTI.ToString();
						m_ReGachaSaleMark.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 96));
					}
				}
			}
			else if (m_GachaType == MoneyType.GoBell)
			{
				m_ReGachaIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 11));

				// 고벨 뽑기 10회는 1회 처리방법과 다르다.
				if (m_GachaList.Count == 1)
                {
					if (UserMain.instance.playerPoint(MoneyType.DiaDwTk) >= 1)
					{
						m_ReGachaPrice.text = TextData.GachaUIText[7];
						m_ReGachaSaleMark.gameObject.SetActive(false);
					}
					else
					{
						bool isSaleItem = UserMain.instance.SaleGoBellDrawItem == 1;
						m_ReGachaPrice.text = isSaleItem ? (DefineClass.GACHA_DIA / 2).ToString() : DefineClass.GACHA_DIA.ToString();
						m_ReGachaSaleMark.gameObject.SetActive(isSaleItem);
						if (isSaleItem)
							m_ReGachaSaleMark.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 97));
					}
				}
				else
				{	
					m_ReGachaPrice.text = DefineClass.GACHA_DIA_MULTI.ToString();
					m_ReGachaSaleMark.gameObject.SetActive(true);
					m_ReGachaSaleMark.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 96));
				}
			}

			m_UIAniState = UIAniState.End;
		}

		// GetUnit was set when the reveal paused on a unit. The popup shows that unit, and an
		// evolution level of 3 or more triggers the notice once per draw.
		if (GetUnit && obj != null && obj.isUnit)
		{
			SoundManager.instance.playFxSound(SoundIndex.Gacha_hero);
			PopupData data = new PopupData(string.Empty, GetUnitPopEndDel);
			data.set_Object(new List<object>() { obj.tableID, obj.evolNum, obj.have });
			PopUpManager.instance.addPopDialog(PopUpUI.GetUnitPopUp, data);

			GetUnit = false;

			if (obj.evolNum >= 3 && !bNoticeFlg)
			{
				UIManager.instance.NoticeUiCont.DrawMyUnitNotice();
				bNoticeFlg = true;
			}
		}
	}

	void MonEv4GageTmPopResult(PopResult _res, object o)
	{
		if (_res == PopResult.Yes)
		{
			OkTouchEvent();
		}
	}

	/// <summary>
	/// Runs when the unit popup closes. It empties a full gauge, refreshes the gauge text and
	/// resumes reveals with no extra delay.
	/// </summary>
	void GetUnitPopEndDel(PopResult _result, object _param)
	{
		if(CurrentGauge == DefineClass.GACHA_MAXGAGECOUNT)
		{
			CurrentGauge = 0;
			m_MileageBar.Value = 0f;
		}

		m_MileageText.text = string.Format(TextData.StatInfoText[9], CurrentGauge, DefineClass.GACHA_MAXGAGECOUNT);
		
		UpdateAnimation = true;
		delay = 0f;
	}

	//재구매 처리
	void ReGacha()
	{
		if (m_GachaType == MoneyType.GoBell && m_GachaCount == 1)
		{
			//고벨 1개 가격 세일 계산
			m_CheckPoint = UserMain.instance.SaleGoBellDrawItem == 0 ? DefineClass.GACHA_DIA : (DefineClass.GACHA_DIA / 2);
		}

		if (m_GachaType == MoneyType.GoBell && m_GachaCount == 1 && UserMain.instance.playerPoint(MoneyType.DiaDwTk) >= 1)
		{
			OKBtnEvent(true);
			NetManager.instance.SendDrawItem(1, false, MoneyType.GoBell, 0, ReDrawItemReceiveDel);
		}
		else
		{
			bool isFree = (m_GachaType == MoneyType.Gold ? m_FreeGoldGacha : m_FreeDiaGacha) && (m_GachaCount == 1);
			if (isFree || TutoManager.instance.IsPlay)		//무료인 경우
			{
				OKBtnEvent(true);
				NetManager.instance.SendDrawItem(m_GachaCount, isFree, m_GachaType, 0, ReDrawItemReceiveDel);
			}
			else if (m_GachaType == MoneyType.Gold && m_GachaCount == 10 && UserMain.instance.playerPoint(MoneyType.DwTk) >= 14)
			{
				// 무료 갯차 최솟값 충족
				OKBtnEvent(true);
				NetManager.instance.SendDrawItem(m_GachaCount, true, m_GachaType, 0, ReDrawItemReceiveDel);
			}
			else if (UserMain.instance.checkPlayerPoint(m_GachaType, m_CheckPoint))		//돈이 검사라서 돈 적을시 당연히 리턴됨으로 볼필요가 없는 코드
			{
				OKBtnEvent(true);
				NetManager.instance.SendDrawItem(m_GachaCount, isFree, m_GachaType, 0, ReDrawItemReceiveDel);
			}
		}
	}


	/// <summary>
	/// Releases and destroys every result icon and the bonus. For a plain OK, isRe is false, and
	/// the normal panel returns and set_GachaUI resets the screen state.
	/// </summary>
	private void OKBtnEvent(bool isRe)
	{
		for (int i = 0; i < m_GachaList.Count; ++i)
		{
			m_GachaList[i].Release();
			Destroy(m_GachaList[i].gameObject);
		}

		m_GachaObjList.Clear();
		m_GachaList.Clear();

		if(m_GachaBonusUnit != null)
		{
			m_GachaBonusUnit.Release();
			Destroy(m_GachaBonusUnit.gameObject);

			m_GachaBonusUnit = null;
		}
	

		if (!isRe)
		{
			set_StartAniObject(false);
			set_GachaUI();
		}
	}

	//확인 버튼 클릭
	void OkTouchEvent()
	{
		OKBtnEvent(false);

		TutoManager.instance.LevelLvUpTutoPlayCheck();

		TutoManager.instance.Check_UnitFirstEvolution();
		MissionManager.instance.showUIEndAlertPop();
	}

	/// <summary>
	/// UpdateAnimation lets Update launch icons, idx is the next icon to launch, EndCheckCnt counts
	/// finished flips, and delay is the stagger in seconds added to each tween start.
	/// </summary>
	private bool UpdateAnimation;
	private int idx;
	private int EndCheckCnt;
	private float delay;

	/// <summary>
	/// GaugeUpdate lets Update ease the bar, and RunTime is the growing Lerp factor, reset to 0 for
	/// each icon.
	/// </summary>
	private bool GaugeUpdate;
	private float RunTime;

	private System.DateTime GoldTime;
	private string ticketString;

	/// <summary>
	/// GetUnit marks a reveal paused on a unit until EndAnimation shows its popup. bNoticeFlg
	/// limits the evolution notice to once per draw.
	/// </summary>
	private bool GetUnit;
	private bool bNoticeFlg;
}
