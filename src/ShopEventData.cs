/*
 * Shop event that can be filled either from a keyed JSON dictionary or from a positional list,
 * reading the same fields in the same order. Both paths copy title, text and URL from the title
 * record when given, start at Run and evaluate state once. The state follows the base class's
 * date-window check, and a remaining count of 0 closes the event in any case.
 */
using System;
using System.Collections.Generic;

public class ShopEventData : GSEventData
{
    public ShopType     nShopType;
    public int          ItTp;
    public int          ItIdx;
    public int          ItNum;
    public int          remainCnt;

    public ShopEventData(KEventType _type) :base(_type)
    {
    }

    public override void InitEventData(Dictionary<string, object>  _values, EventTitleData _titleData)
    {
        nIDX            = JsonDecode.toInt(JsonKey.EvIdx, _values);
        nTitleCode      = JsonDecode.toInt(JsonKey.EvTitCd, _values);

        nShopType       = (ShopType)JsonDecode.toInt(JsonKey.ShopTp, _values);
        ItTp            = JsonDecode.toInt(JsonKey.ItTp, _values);
        ItIdx           = JsonDecode.toInt(JsonKey.ItIdx, _values);
        ItNum           = JsonDecode.toInt(JsonKey.ItNum, _values);
        remainCnt       = JsonDecode.toInt(JsonKey.remainCnt, _values);

        StartTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.Event_Stime, _values));
        EndTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.Event_Etime, _values));

        if (_titleData != null)
        {
            Title = _titleData.title;
            Text = _titleData.text;
            URL = _titleData.URL;
        }

        // Starting at Run is needed because the base check only ever sets Closed. Inside the
        // window it leaves whatever state was already there.
        m_ComSta = KEventComSta.Run;
        updateEventState();
    }

    public override void InitEventData(List<object> _values, EventTitleData _titleData)
    {
        int i = 0;
        nIDX        = System.Convert.ToInt32(_values[i++]);      //이벤트 IDX
        nTitleCode  = System.Convert.ToInt32(_values[i++]);

        // Positional order: index, title code, shop type, item type, item index, item count,
        // remaining count, start time, end time.
        nShopType   = (ShopType)System.Convert.ToInt32(_values[i++]);
        ItTp        = System.Convert.ToInt32(_values[i++]);
        ItIdx       = System.Convert.ToInt32(_values[i++]);
        ItNum       = System.Convert.ToInt32(_values[i++]);
        remainCnt   = System.Convert.ToInt32(_values[i++]);

        StartTime   = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));
        EndTime     = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));

        if (_titleData != null)
        {
            Title = _titleData.title;
            Text = _titleData.text;
            URL = _titleData.URL;
        }

        m_ComSta = KEventComSta.Run;
        updateEventState();
    }

    public override void updateEventState()
    {
        // Closes the event outside its date window and otherwise leaves the current state
        // unchanged.
        base.updateEventState();

        // This runs after the window check, so an in-window event with remainCnt 0 becomes Closed.
        // A negative remainCnt does not close it.
        if (remainCnt == 0)
            m_ComSta = KEventComSta.Closed;
    }
}
