/*
 * A tab button for one event in the event list. One of four set_EventData overloads records the
 * event kind and its data, sets the title sprite and alarm badge, and leaves the button dimmed;
 * the owner calls set_Active to highlight the chosen tab. Refresh recomputes the alarm for each
 * kind. To tell a tap from a scroll drag, Touch_Down subscribes Touch_Move to per-frame input and
 * Touch_Move cancels the tap on vertical movement. Touch_Release unsubscribes and fires the owner
 * callback only if the tap survived.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventBtnListItem : MonoBehaviour
{
    KEventType m_EventType;
    string m_MissionEventDataKey;
    BuyCashEventData m_BuyCashEventData;
    BuffEventData m_BuffEventData;

    int m_nTitleCode;

    public tk2dUIItem m_Button;

    public tk2dSlicedSprite m_BtnImg;
    public tk2dSprite m_BtnTitle;

    public GameObject m_Alarm;

    EventUISettingDel m_Del;

    /// <summary>
    /// True from press until movement is detected; release fires the callback only while it is
    /// still true.
    /// </summary>
    bool bTouch;

    void Start()
    {
        m_Button.OnDown += Touch_Down;
        m_Button.OnRelease += Touch_Release;
    }

    public KEventType eventType
    {
        get { return m_EventType; }
    }

    /// <summary>
    /// Only BuyCash and Buff events keep a data object here; every other kind returns null and is
    /// identified through titleCode or missionEventKey.
    /// </summary>
    public object eventData
    {
        get
        {
            switch (m_EventType)
            {
                case KEventType.BuyCashEvent:
                    return m_BuyCashEventData;
                case KEventType.BuffEvent:
                    return m_BuffEventData;
            }
            return null;
        }
    }

    public int titleCode { get { return m_nTitleCode; } }
    public string missionEventKey { get { return m_MissionEventDataKey; } }

    /// <summary>
    /// Login, Shop and Trade events ask EventManager by title code, BuyCash and Buff read their
    /// stored data's state, and Mission scans the mission list. Any other kind leaves the badge as
    /// it was.
    /// </summary>
    public void Refresh()
    {
        switch(m_EventType)
        {
            case KEventType.LoginEvent:
                set_Alarm(EventManager.instance.check_LoginEventAlram(m_nTitleCode));
                break;
            case KEventType.MissionEvent:
                set_MissionEventAlarm();
                break;
            case KEventType.BuyCashEvent:
                set_Alarm(m_BuyCashEventData.getEventState() == KEventComSta.Complete);
                break;
            case KEventType.ShopEvent:
                set_Alarm(EventManager.instance.check_ShopEventAlram(m_nTitleCode));
                break;
            case KEventType.TradeEvent:
                set_Alarm(EventManager.instance.check_TradeEventAlram(m_nTitleCode));
                break;
            case KEventType.BuffEvent:
                set_Alarm(m_BuffEventData.getEventState() == KEventComSta.Complete);
                break;
        }
    }

    void setBtnTitle(KEventType _type)
    {
        // The title sprite name is looked up from the event type's integer value.
        m_BtnTitle.SetSprite(TextData.FormatText(TextData.EventText, (int)_type));
    }

    public void set_EventData(MissionEventData _data, EventUISettingDel _del)
    {
        m_MissionEventDataKey = _data.get_MissionEventKey();
        m_nTitleCode = _data.nTitleCode;
        m_EventType = KEventType.MissionEvent;
        m_Del = _del;

        // Runs after the type and key are stored, because Refresh switches on them.
        Refresh();
        setBtnTitle(KEventType.MissionEvent);
        set_Active(false);
    }

    public void set_EventData(BuyCashEventData _data, EventUISettingDel _del)
    {
        m_BuyCashEventData = _data;
        m_nTitleCode = _data.nTitleCode;
        m_EventType = KEventType.BuyCashEvent;
        m_Del = _del;
        set_Alarm(_data.getEventState() == KEventComSta.Complete);

        setBtnTitle(KEventType.BuyCashEvent);
        set_Active(false);
    }

    /// <summary>
    /// Used for kinds that carry no data object; Refresh computes their badge from the title code.
    /// </summary>
    public void set_EventData(KEventType _type, int _nTitleCode, EventUISettingDel _del)
    {
        m_nTitleCode = _nTitleCode;
        m_EventType = _type;
        m_Del = _del;

        setBtnTitle(m_EventType);
        Refresh();
        set_Active(false);
    }

    public void set_EventData(BuffEventData _data, EventUISettingDel _del)
    {
        m_BuffEventData = _data;
        m_nTitleCode = _data.nTitleCode;
        m_EventType = KEventType.BuffEvent;
        m_Del = _del;
        set_Alarm(_data.getEventState() == KEventComSta.Complete);

        setBtnTitle(KEventType.BuffEvent);
        set_Active(false);
    }

    public void set_Active(bool _isActive)
    {
        // An inactive tab has both its image and title tinted DisableColor.
        m_BtnImg.color       = _isActive ? Color.white : DefineClass.DisableColor;
        m_BtnTitle.color     = _isActive ? Color.white : DefineClass.DisableColor;
    }

    public void set_Alarm(bool _isActive)
    {
        m_Alarm.SetActive(_isActive);
    }

    /// <summary>
    /// Collects every mission event sharing this key and turns the badge on if any is Complete. No
    /// match or no completed mission turns it off.
    /// </summary>
    void set_MissionEventAlarm()
    {
        if(m_EventType == KEventType.MissionEvent)
        {
            List<MissionEventData> AllEventList = EventManager.instance.missionEventList;
            List<MissionEventData> ThisEventMissionList = new List<MissionEventData>();

            for (int i = 0; i < AllEventList.Count; i++)
            {
                if (AllEventList[i].get_MissionEventKey().Equals(m_MissionEventDataKey))
                {
                    ThisEventMissionList.Add(AllEventList[i]);
                }
            }

            for (int k = 0; k < ThisEventMissionList.Count; k++)
            {
                if (ThisEventMissionList[k].getEventState() == KEventComSta.Complete)
                {
                    m_Alarm.SetActive(true);
                    return;
                }
            }

            m_Alarm.SetActive(false);
            return;
        }
    }

    void Touch_Down()
    {
        bTouch = true;

        // The move timer lives on UIManager and restarts at each press.
        UIManager.instance.touchMoveTime = 0f;
        tk2dUIManager.Instance.OnInputUpdate += Touch_Move;
    }

    void Touch_Move()
    {
        if (bTouch)
        {
            float touch = 0f;

            // On touch devices, movement counts only after more than 0.2 s of Moved frames in a
            // row, about a dozen frames at 60 fps; any frame that is not Moved resets the timer.
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    UIManager.instance.touchMoveTime += Time.deltaTime;
                    if (UIManager.instance.touchMoveTime > 0.2f)
                    {
                        touch = -Input.touches[0].deltaPosition.y;
                    }
                }
                else
                {
                    UIManager.instance.touchMoveTime = 0f;
                }
            }
            else
            {
                // Without touches, any nonzero mouse Y axis value cancels the tap at once.
                touch = -Input.GetAxis(TextData.MouseY);
            }

            // Once cleared, the flag stays false until the next press.
            if (touch != 0)
            {
                bTouch = false;
            }
        }
    }

    void Touch_Release()
    {
        // Unsubscribes first so Touch_Move stops running whether or not the callback fires.
        tk2dUIManager.Instance.OnInputUpdate -= Touch_Move;

        if (bTouch)
            m_Del(this, true);

    }
}
