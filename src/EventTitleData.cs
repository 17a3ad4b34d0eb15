/*
 * Holds one event title record read from a five-value positional list. The event data classes copy
 * its title, text and URL into their own fields when it is passed to InitEventData.
 */
using System;
using System.Collections.Generic;

public class EventTitleData {
    private int     nTitleCode;
    private string  sTitle;
    private string  sText;
    private string  sURL;
    private string  m_sTime;

    public EventTitleData(List<object> _values)
    {
        int i = 0;
        // Values are read in the order code, title, text, URL, time. The time is kept as raw text
        // and never parsed here.
        nTitleCode  = System.Convert.ToInt32(_values[i++]);
        sTitle      = System.Convert.ToString(_values[i++]);
        sText       = System.Convert.ToString(_values[i++]);
        sURL        = System.Convert.ToString(_values[i++]);
        m_sTime     = System.Convert.ToString(_values[i++]);
    }

    #region property
    public int code {
        get { return nTitleCode; }
    }

    public string title {
        get { return sTitle; }
    }

    public string text {
        get { return sText; }
    }

    public string URL {
        get { return sURL; }
    }

    public string mTime {
        get { return m_sTime; }
    }
    #endregion
}
