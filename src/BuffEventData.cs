/*
 * Builds a buff event from a keyed JSON dictionary. It reads the buff type, title code, world
 * index and a rate, then parses the start and end times. When a title record is given, it also
 * copies that record's title, text and URL.
 */
using System.Collections.Generic;

public class BuffEventData : GSEventData
{
    public int nBuffType;
    public int nWorldIDX;
    public float nRate;

    public BuffEventData(KEventType _type) :base(_type)
    {
    }

    public override void InitEventData(Dictionary<string, object> _values, EventTitleData _titleData)
    {
        nBuffType   = JsonDecode.toInt(JsonKey.BufTp, _values);
        nTitleCode  = JsonDecode.toInt(JsonKey.EvTitCd, _values);
        nWorldIDX   = JsonDecode.toInt(JsonKey.WrdIdx, _values);
        // The rate arrives as a whole-number percentage and is divided by 100, so a stored 150
        // becomes 1.5f.
        nRate       = (float)JsonDecode.toInt(JsonKey.AdDrR, _values) / 100f;
        StartTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.Event_Stime, _values));
        EndTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.Event_Etime, _values));

        if(_titleData != null)
        {
            Title = _titleData.title;
            Text = _titleData.text;
            URL = _titleData.URL;
        }        
    }
}
