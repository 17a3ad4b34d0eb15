using System;
using System.Collections.Generic;

public class EventRewardData
{
	public int ItTp;
	public int ItIdx;
	public int ItNum;

	public EventRewardData(int _nType, int _nIdx, int _nNum)
	{
		ItTp = _nType;
		ItIdx = _nIdx;
		ItNum = _nNum;
	}
	public EventRewardData(int _nType, int _nNum)
		: this(_nType, 0, _nNum)
	{
	}
}

/// <summary>
/// Base for time-limited events. Subclasses fill the fields in InitEventData and derive m_ComSta in
/// updateEventState.
/// </summary>
public class GSEventData
{
    public KEventType evtType;
    public int nIDX;
    public int nTitleCode;
    public int nEventPoint;     // 이벤트 수행 횟수 포인트
    public int nCount;          // 서버로부터 받오는 이벤트 수행 수치 ex) 정복달성시 : -1 미달성 :0 촐달성 : 1
    public int nGlCount = 1;    // 이벤트 수행 횟수 목표 치
    public List<EventRewardData> rewardItemList = new List<EventRewardData>();

    public string Title;
    public string Text;
    public string URL;
    public int nUIFlag;
    public DateTime StartTime;
    public DateTime EndTime;

    protected KEventComSta m_ComSta;

    public GSEventData(KEventType _type)
    {
        evtType = _type;
    }

    // object 형 리스트로 이벤트 정보를 초기화 TCP
    public virtual void InitEventData(List<object> _values)
    {
    }

    public virtual void InitEventData(List<object> _values, EventTitleData _titleData)
    {

    }

    public virtual void InitEventData(Dictionary<string, object> _values, EventTitleData _titleData)
    {

    }

    /// <summary>
    /// State is recomputed on every read, so it reflects the current time rather than the time of
    /// loading.
    /// </summary>
    public virtual KEventComSta getEventState()
    {
        updateEventState();
        return m_ComSta;
    }

    public virtual void updateEventState()
    {
        // 기간 만료 된 이벤트는 이벤트 상태 Closed로 마크
        if (StartTime > TimeManager.instance.Now || EndTime < TimeManager.instance.Now)
        {
            m_ComSta = KEventComSta.Closed;
        }
    }

    public virtual void updateEventState(KEventComSta _ComSta)
    {

    }

    public virtual bool isEventEnable()
    {
        return true;
    }
}
