using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Row for one friend level reward. It is either claimable, already claimed, below the start level,
/// or not yet reached.
/// </summary>
public class BroGetRewardListItem : MonoBehaviour
{
	public enum RewardState
	{
		Disable = 0,
		Enable,
		GetReward,
		NotReward,
	}
	private RewardState m_State;

	public BroRewardTableData m_TableData;
	public BroData m_BroData;
	public tk2dTextMesh m_RewardCnt;
	public TextLabel m_GuideText;

	public tk2dUIItem m_GetRewardBtn;
	public tk2dSlicedSprite m_GetRewardBtnSprite;
	public tk2dSprite m_GetRewardText;
	public GameObject m_GetRewardMark;
	
	//============================================================
	// Unity Func.
	//============================================================
	// Use this for initialization
	void Start()
	{
		m_GetRewardBtn.OnClick += GetReward;
	}

	//============================================================
	// Func.
	//============================================================

	/// <summary>
	/// 헌터 정보와 보상 정보로 List아이템을 초기화.
	/// </summary>
	public void set_BroData(ref BroData _broData)
	{
		m_BroData = _broData;
		m_State = get_State();
		
		set_State();
	}

	/// <summary>
	/// 보상 정보로 List아이템을 초기화.
	/// </summary>
	public void set_TableData(BroRewardTableData _tableData)
	{
		m_TableData = _tableData;

		m_RewardCnt.text = m_TableData.reward.ToString();
		m_GuideText.text = string.Format(TextData.BroUIText[16], m_TableData.level);
	}

	/// <summary>
	/// 해당 보상의 상태(버튼표시 등의)를 return
	/// </summary>
	private RewardState get_State()
	{
		//if rewardLv is not above the start level, button is disabled
		if (m_TableData.level <= m_BroData.StartBroLv)
			return RewardState.Disable;

		//if rewardLv is reward level and it is got, mark for got is displayed
		if (m_TableData.level <= m_BroData.RewardBroLv)
			return RewardState.GetReward;

		//if rewardLv is bigger than myLevel, button is disabled
		if(m_TableData.level > m_BroData.UserLv)
			return RewardState.NotReward;
		
		//if can get Reward, button is activated
		return RewardState.Enable;
	}

	public void set_State (RewardState _state)
	{
		m_State = _state;
		set_State();
	}

	private void set_State()
	{
		switch(m_State)
		{
		case RewardState.Disable:
			m_GetRewardBtn.gameObject.SetActive(true);
			m_GetRewardBtnSprite.SetSprite(TextData.CommonButton_Disable);
			m_GetRewardText.gameObject.SetActive(true);
			m_GetRewardText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 126));

			m_GetRewardMark.SetActive(false);
			m_GetRewardBtn.enabled = false;
			break;

		case RewardState.GetReward:
			m_GetRewardBtn.gameObject.SetActive(true);
			m_GetRewardBtnSprite.SetSprite(TextData.CommonButton_nOff);
			m_GetRewardText.gameObject.SetActive(false);

			m_GetRewardMark.SetActive(true);
			m_GetRewardBtn.enabled = false;
			break;

		case RewardState.NotReward:
			m_GetRewardBtn.gameObject.SetActive(false);
			m_GetRewardMark.SetActive(false);
			m_GetRewardBtn.enabled = false;
			break;

		case RewardState.Enable:
			m_GetRewardBtn.gameObject.SetActive(true);
			m_GetRewardBtnSprite.SetSprite(TextData.CommonButton_nOn);
			m_GetRewardText.gameObject.SetActive(true);
			m_GetRewardText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 50));

			m_GetRewardMark.SetActive(false);
			m_GetRewardBtn.enabled = true;
			break;
		}
	}

	//============================================================
	// Network
	//============================================================
	/// <summary>
	/// 보상 받기
	/// </summary>
	private void GetReward()
	{
		// Clicks are ignored unless the state is Enable. The button is also disabled in every
		// other state.
		if (m_State == RewardState.Enable)
		{
			if (check_PreReward())
			{
				NetManager.instance.SendGetBroReward(m_BroData.ConnectionIdx, m_TableData.level, GetRewardReceive);
			}
			else
			{	//이전 레벨의 보상을 받지 않았음, 이전 레벨의 보상을 먼저 받으라는 팝업호출
				PopUpManager.instance.addTimePopDialog(TextData.PopUpText[36]);
			}
		}
	}

	/// <summary>
	/// 보상받기를 호출한 레벨보다 낮은 레벨의 보상을 받았는가를 체크
	/// </summary>
	private bool check_PreReward()
	{
		Dictionary<int, BroRewardTableData>.Enumerator Dic_Enum = TableDataManager.instance.Dic_BroRewardTableData.GetEnumerator();

		bool bCheck = true;

		while (Dic_Enum.MoveNext())
		{
			int _lv = Dic_Enum.Current.Value.level;

			if (m_BroData.StartBroLv < _lv && _lv < m_TableData.level
			    && _lv > m_BroData.RewardBroLv)
			{
				bCheck = false;
				break;
			}
		}
		return bCheck;
	}

	/// <summary>
	/// 보상받기 완료 시, [현재보상받은레벨]
	/// </summary>
	void GetRewardReceive(Dictionary<string, object> data)
	{ //보상 지급, SvBell 계산, 화면 갱신, state변경
		SoundManager.instance.playFxSound(SoundIndex.Star_result);
		
		long newSvBell = JsonDecode.toLong(JsonKey.SvBell,data);
		
		// The gain is computed before the stored point is overwritten, so the difference is the
		// amount just granted.
		long iApplyVal = (newSvBell - UserMain.instance.playerPoint(MoneyType.SvBell));
		UserMain.instance.updateSeverPoint(MoneyType.SvBell, newSvBell);
		
		m_State = RewardState.GetReward;
		set_State();
		
		// RewardBroLv is updated after claiming, so check_PreReward and get_State on other rows
		// see the new claimed level.
		m_BroData.RewardBroLv = m_TableData.level;
		PopUpManager.instance.addAlertPopDialog(string.Format(TextData.BroUIText[17], iApplyVal));
		UIManager.instance.NowUiBase().refreshValue();
	}
}
