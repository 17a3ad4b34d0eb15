/*
 * Login event decoded from a positional list. Its state depends on the date window, the player's
 * level and VIP level, and the first reward's type. InitEventData fills fields in a fixed column
 * order, sets the state to Run and evaluates it once. updateEventState(KEventComSta) stores a
 * given state and then re-evaluates it. isEventEnable adds a weekday-and-hour check on top of the
 * date window.
 */
using System;
using System.Collections.Generic;

public class LoginEventData : GSEventData
{
    public int RsTrm;               // 미션 리셋 타입
    public int weekValue;                  // 적용 요일 정보
    public int openTime;                  // 이벤트 적용 시간
    public int nMinVIPLv;
    public int nMaxVIPLv;
    public int nMinUserLv;
    public int nMaxUserLv;

    public LoginEventData(KEventType _type) :base(_type)
    {

    }

    public override void InitEventData(List<object> _values, EventTitleData _titleData)
    {
        int i = 0;
        nIDX = System.Convert.ToInt32(_values[i++]);
        nTitleCode = System.Convert.ToInt32(_values[i++]);
        nEventPoint = System.Convert.ToInt32(_values[i++]);
        // All five three-value reward slots are always read, so the later columns sit at fixed
        // offsets whatever the slots hold. Slots with type 0 or count 0 are dropped.
        for (int j = 0; j < 5; j++)
        {
            int nType = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 종류
            int nIDX = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 인덱스
            int nNum = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 갯수
            if (nType == 0 || nNum == 0) continue;

            rewardItemList.Add(new EventRewardData(nType, nIDX, nNum));
        }
        nMinVIPLv = System.Convert.ToInt32(_values[i++]);		//미션 오픈 VIP LV
        nMaxVIPLv   = System.Convert.ToInt32(_values[i++]);
        RsTrm       = System.Convert.ToInt32(_values[i++]);		//리셋 타입
        nMinUserLv  = System.Convert.ToInt32(_values[i++]);		//미션 오픈 User LV
        nMaxUserLv = System.Convert.ToInt32(_values[i++]);
        weekValue      = System.Convert.ToInt32(_values[i++]);
        openTime    = System.Convert.ToInt32(_values[i++]);
        StartTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));
        EndTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));

        // nCount is fixed at 1 for login events.
        nCount = 1;
        if (_titleData != null)
        {
            Title = _titleData.title;
            Text = _titleData.text;
            URL = _titleData.URL;
        }
        // Starting from Run matters because updateEventState returns immediately when the state is
        // Closed.
        m_ComSta = KEventComSta.Run;
        updateEventState();
    }

    public override void updateEventState()
    {
        // Closed is sticky here: once any check closes the event, later calls leave it closed
        // until the overload stores another state.
        if (m_ComSta == KEventComSta.Closed) return;

        // 기간 만료 된 이벤트는 이벤트 상태 Closed로 마크
        if (StartTime > TimeManager.instance.Now || EndTime < TimeManager.instance.Now)
        {
            m_ComSta = KEventComSta.Closed;
            return;
        }

        // 이벤트 조건 레벨 만족 못하는 이벤트는 상태 Closed로 마크
        int pLv = UserMain.instance.playerLv;
        int vipLv = UserMain.instance.VIPLv;

        // Both bounds are inclusive. With nMinUserLv 10 and nMaxUserLv 30, levels 10 through 30
        // pass and level 31 closes the event.
        if (pLv < nMinUserLv || pLv > nMaxUserLv || vipLv < nMinVIPLv || vipLv > nMaxVIPLv)
        {
            m_ComSta = KEventComSta.Closed;
            return;
        }

        // A RewardCom state stored through the overload becomes Closed on this evaluation.
        if(m_ComSta == KEventComSta.RewardCom)
        {
            m_ComSta = KEventComSta.Closed;
            return;
        }

        // Only the first reward slot decides. Type 58 keeps the event in Run, while any other type
        // or an empty list marks it Complete.
        if( rewardItemList.Count != 0 && rewardItemList[0].ItTp == 58 )
            m_ComSta = KEventComSta.Run;
        else
            m_ComSta = KEventComSta.Complete;
    }

    public override void updateEventState(KEventComSta _ComSta)
    {
        m_ComSta = _ComSta;

        updateEventState();
    }

    public override bool isEventEnable()
    {
        // Outside the date window this returns false without consulting the weekday and hour bits.
        if (StartTime <= TimeManager.instance.Now && EndTime >= TimeManager.instance.Now)
            return TimeManager.instance.checkDayWeekHourBit(weekValue, openTime);
        else
            return false;
    }
}
