using UnityEngine;

public class BroRewardListItem : MonoBehaviour 
{
	public BroData m_BroData;
	public BroInfo m_BroInfo;

	public tk2dUIItem m_RewardViewBtn;
	public GameObject m_RewardAlarm;
	public GameObject m_SelectObj;

	private Delegate_Object m_Del;

	//터치 이동량으로 스크롤 제스쳐와 터치를 구별
	private bool bTouch;
	private Vector3 touchStartPos;
	
	//============================================================
	// Unity Func.
	//============================================================
	// Use this for initialization
	void Start()
	{
		m_RewardViewBtn.OnDown += Touch_Down;
		m_RewardViewBtn.OnRelease += Touch_Release;
	}

	#region Touch Function

	void Touch_Down()
	{
		bTouch = true;
		touchStartPos = Input.mousePosition;
		// The handler is subscribed on each press and removed on release, so it runs only during a
		// press.
		tk2dUIManager.Instance.OnInputUpdate += Touch_Move;
	}
	
	
	void Touch_Move()
	{
		if(bTouch)
		{
			float moveVal = Mathf.Abs((touchStartPos.y-Input.mousePosition.y));
			if (moveVal >= 20.0f)
			{
				bTouch = false;	//스크롤의 기능으로 움직임
			}
		}
	}
	
	void Touch_Release()
	{
		tk2dUIManager.Instance.OnInputUpdate -= Touch_Move;
		
		if(bTouch)
		{	//정지되어있으면 터치로 간주함
			RewardViewWindow();
		}
	}
	#endregion

	/// <summary>
	/// 보상 목록 아이템의 초기화.
	/// </summary>
	/// <param name="_data">헌터 데이터.</param>
	/// <param name="_listIndex">리스트 상에서의 인덱스.</param>
	public void Initialize(ref BroData _data, int _listIndex, Delegate_Object _del)
	{
		m_BroData = _data;
		m_BroInfo.set_Data(m_BroData);
		m_Del = _del;
		check_RewardAlarm();
	}
	
	public void set_Select(bool _bSelect)
	{
		m_SelectObj.SetActive(_bSelect);
	}
	
	//============================================================
	// UI Function.
	//============================================================
	/// <summary>
	/// 헌터 상세보기를 띄움.
	/// </summary>
	private void RewardViewWindow()
	{
		if(m_Del != null)
			m_Del(this);
	}
	public void Release()
	{
		m_BroInfo.Release();
	}
	/// <summary>
	/// 보상 알림 표시.
	/// </summary>
	public void check_RewardAlarm()
	{
		m_RewardAlarm.SetActive(m_BroData.CheckReward);
	}

}
