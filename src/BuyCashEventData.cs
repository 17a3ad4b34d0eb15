/*
 * Fills a cash-purchase event from a positional value list and derives its state from the event
 * window and the purchase flag. InitEventData reads values in a fixed index order, so the list
 * must arrive in exactly that column order. updateEventState then reports Closed outside the
 * window, Run while not bought and RewardCom once bought.
 */
using System;
using System.Collections.Generic;

public class BuyCashEventData : GSEventData
{
    public int EvTp;
    public int ItTp;
    public int ItIdx;
    public int buyFlag = 0;    // 구매 완료 여부
    public int EvCnt;
    public int RsTrm;
    public int WkLst;
    public int HhLst;

    public BuyCashEventData(KEventType _type) :base(_type)
    {

    }

    public override void InitEventData(List<object> _values, EventTitleData _titleData)
    {
        int i = 0;
		EvTp     = System.Convert.ToInt32(_values[i++]);		//이벤트 구분
        nTitleCode = System.Convert.ToInt32(_values[i++]);
        ItTp     = System.Convert.ToInt32(_values[i++]);

		ItIdx   = System.Convert.ToInt32(_values[i++]);		//이벤트 상품 아이템 인덱스
        buyFlag = System.Convert.ToInt32(_values[i++]);		//이벤트 상품 구매 여부

		// All five reward slots of three values each are always consumed, so i advances by 15 even
		// when slots are empty. A slot with type 0 or count 0 is skipped rather than added.
		for (int j = 0; j < 5; j++)
		{
			int nType = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 종류
			int nIDX = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 인덱스
			int nNum = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 갯수
			if (nType == 0 || nNum == 0) continue;

			rewardItemList.Add(new EventRewardData(nType, nIDX, nNum));
		}

        EvCnt = System.Convert.ToInt32(_values[i++]);
        RsTrm = System.Convert.ToInt32(_values[i++]);
        WkLst = System.Convert.ToInt32(_values[i++]);
        HhLst = System.Convert.ToInt32(_values[i++]);

        StartTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));
        EndTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));

        if (_titleData != null)
        {
            Title = _titleData.title;
            Text = _titleData.text;
            URL = _titleData.URL;
        }
    }

    public override void updateEventState()
    {
        // The window is checked before the purchase flag, so an event outside its dates reads
        // Closed even if it was bought.
        if (StartTime > TimeManager.instance.Now || EndTime < TimeManager.instance.Now)
        {
            m_ComSta = KEventComSta.Closed;
            return;
        }

        // Any nonzero buyFlag counts as bought.
        m_ComSta = buyFlag == 0? KEventComSta.Run : KEventComSta.RewardCom;
    }
}
