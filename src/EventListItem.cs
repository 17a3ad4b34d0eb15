/*
 * Base class for a row in an event's detail list. It holds the row's event data, refreshes the
 * remaining-time text about once per update interval, and lays out reward icons in a horizontal
 * line. It also drives the claim button from m_ComSta. TouchCmdBtn, Release and Refresh are
 * virtual hooks for subclasses. RewardReceive handles the server's reward reply: it applies each
 * reward list to the player's holdings, shows a single popup for all of them, and marks the event
 * as rewarded in EventManager and locally.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class EventListItem : MonoBehaviour
{

    protected GSEventData m_pEventData;
    protected List<Item_IconObj> m_ItemList = new List<Item_IconObj>();
    /// <summary>
    /// Within this class only RewardReceive assigns this field, setting it to RewardCom.
    /// </summary>
    protected KEventComSta m_ComSta;

    public Transform m_ItemIconTr;

    /// <summary>
    /// A reused buffer in which only x changes.
    /// </summary>
    Vector3 listPos = Vector3.zero;

    public TextMesh m_EventTimeText;
    public TextMesh m_EventText;

    public tk2dUIItem m_CmdBtn;
    public tk2dSprite m_CmdBtnText;
    public tk2dSlicedSprite m_GetRewardBtnSprite;

    /// <summary>
    /// Countdown to the next time-text refresh; it starts at 0, so the first Update writes the text
    /// immediately.
    /// </summary>
    float m_nUpdateTime = 0;

    public voidDel m_EventBtnAlarmDel;

    GameObject m_GetRewardBtnEffect;

    void Start()
    {
        m_CmdBtn.OnClick += TouchCmdBtn;
    }

    void Update()
    {
        // Does nothing until both the text object and the event data are present.
        if (m_EventTimeText != null && m_pEventData != null)
        {
            m_nUpdateTime -= Time.deltaTime;

            if (m_nUpdateTime <= 0)
            {
                m_EventTimeText.text = TimeManager.instance.GetEventTimeString(m_pEventData.StartTime, m_pEventData.EndTime);
                m_nUpdateTime = DefineClass.OneSecUpdate;
            }
        }
    }

    public GSEventData eventData
    {
        get
        {
            return m_pEventData;
        }
    }

    public virtual void set_MissionData(GSEventData _data, voidDel _del)
    {
        m_pEventData = _data;
        m_EventBtnAlarmDel = _del;
    }

    /// <summary>
    /// Run gives a disabled button with text 25, Complete enables it with text 51 and a glow
    /// effect, and RewardCom or Closed gives the off look with text 125. Other states leave the
    /// button as it is.
    /// </summary>
    public virtual void set_GetRewardBtn()
    {
        switch (m_ComSta)
        {
            case KEventComSta.Run:
                m_GetRewardBtnSprite.SetSprite(TextData.CommonButton_Disable);
                m_CmdBtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 25));
                m_CmdBtn.enabled = false;
                if(m_GetRewardBtnEffect != null)
                {
                    GameObject.Destroy(m_GetRewardBtnEffect);
                    m_GetRewardBtnEffect = null;
                }
                break;
            case KEventComSta.Complete:
                m_GetRewardBtnSprite.SetSprite(TextData.CommonButton_nOn);
                m_CmdBtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 51));
                m_CmdBtn.enabled = true;
                // The null check keeps repeated Complete calls from stacking effects; the other
                // branches destroy the effect and clear the reference.
                if(m_GetRewardBtnEffect == null)
                {
                    m_GetRewardBtnEffect = EffectManager.instance.addUIOneShotEffect(EffectPooling.hero_ui_03, m_CmdBtn.transform, new Vector3(0, 0, -10));
                }
                break;
            case KEventComSta.RewardCom:
            case KEventComSta.Closed:
                m_GetRewardBtnSprite.SetSprite(TextData.CommonButton_nOff);
                m_CmdBtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 125));
                m_CmdBtn.enabled = false;
                if(m_GetRewardBtnEffect != null)
                {
                    GameObject.Destroy(m_GetRewardBtnEffect);
                    m_GetRewardBtnEffect = null;
                }
                break;
        }
    }

    protected void make_ItemIconObj(EventRewardData _data, int _idx)
    {
        Item_IconObj obj = UIManager.instance.MakeItemIconObj(m_ItemIconTr, get_Position(_idx));
        obj.transform.localScale = DefineClass.g0_75Vector;

        obj.set_IconData((MoneyType)_data.ItTp, _data.ItIdx);

        obj.set_HaveNum(_data.ItNum);

        m_ItemList.Add(obj);
    }

    /// <summary>
    /// Icons are spaced 75 units apart, so index 2 sits at x = 150. Vector3 is a struct, so each
    /// caller gets its own copy of the buffer.
    /// </summary>
    protected Vector3 get_Position(int _idx)
    {
        listPos.x = _idx * 75f;

        return listPos;
    }

    public virtual void TouchCmdBtn()
    {

    }

    /// <summary>
    /// Re-fetches the data by the current nIDX and keeps the same alarm callback, so m_pEventData
    /// must already be set.
    /// </summary>
    public virtual void Refresh()
    {
        set_MissionData(EventManager.instance.get_MissionEventData(m_pEventData.nIDX), m_EventBtnAlarmDel);
    }

    public virtual void Release()
    {

    }

    public virtual void RewardReceive(Dictionary<string, object> data)
    {
        SoundManager.instance.playFxSound(SoundIndex.Star_result);
        List<GetItemData> listItem = new List<GetItemData>();

        // Each list holds [index, new total] pairs. The gain is the new total minus the count held
        // before updateSeverPoint; for example, 12 after holding 7 shows 5.
        if (data.ContainsKey(JsonKey.SoStn))
        {
            List<object> _soulstoneList = JsonDecode.toList(JsonKey.SoStn, data);
            for (int idx = 0; idx < _soulstoneList.Count; idx++)
            {
                List<object> _list = (List<object>)_soulstoneList[idx];
                int _idx = Convert.ToInt32(_list[0]);
                int _sNum = Convert.ToInt32(_list[1]);

                long _snNum = _sNum - UserMain.instance.get_ItemCount(MoneyType.SoStn, _idx);
                UserMain.instance.updateSeverPoint(MoneyType.SoStn, _idx, _sNum);
                listItem.Add(new GetItemData(MoneyType.SoStn, _idx, _snNum));
            }
        }

        if (data.ContainsKey(JsonKey.PmtMtrLst))
        {
            List<object> _promoteMaterialList = JsonDecode.toList(JsonKey.PmtMtrLst, data);
            for (int idx = 0; idx < _promoteMaterialList.Count; idx++)
            {
                List<object> _list = (List<object>)_promoteMaterialList[idx];
                int _idx = Convert.ToInt32(_list[0]);
                int _pmtNum = Convert.ToInt32(_list[1]);

                long _pmNum = _pmtNum - UserMain.instance.get_ItemCount(MoneyType.PmtMtr, _idx);
                UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, _idx, _pmtNum);
                listItem.Add(new GetItemData(MoneyType.PmtMtr, _idx, _pmNum));
            }
        }

        if (data.ContainsKey(JsonKey.UpMtrLst))
        {
            List<object> _upgradeMaterialList = JsonDecode.toList(JsonKey.UpMtrLst, data);
            for (int idx = 0; idx < _upgradeMaterialList.Count; idx++)
            {
                List<object> _list = (List<object>)_upgradeMaterialList[idx];
                int _idx = Convert.ToInt32(_list[0]);
                int _upMNum = Convert.ToInt32(_list[1]);

                long _upNum = _upMNum - UserMain.instance.get_ItemCount(MoneyType.UpMtr, _idx);
                UserMain.instance.updateSeverPoint(MoneyType.UpMtr, _idx, _upMNum);
                listItem.Add(new GetItemData(MoneyType.UpMtr, _idx, _upNum));
            }
        }

        if (data.ContainsKey(JsonKey.EtcItLst))
        {
            List<object> _evetItemList = JsonDecode.toList(JsonKey.EtcItLst, data);
            for (int idx = 0; idx < _evetItemList.Count; idx++)
            {
                List<object> _list = (List<object>)_evetItemList[idx];
                int _idx = Convert.ToInt32(_list[0]);
                int _eNum = Convert.ToInt32(_list[1]);

                long _erNum = _eNum - UserMain.instance.get_ItemCount(MoneyType.EtcIt, _idx);
                UserMain.instance.updateSeverPoint(MoneyType.EtcIt, _idx, _eNum);
                listItem.Add(new GetItemData(MoneyType.EtcIt, _idx, _erNum));
            }
        }

        // Goods entries are [money type, new total] with key index 0, and use the updateSeverPoint
        // overload without an index.
        if (data.ContainsKey(JsonKey.Goods))
        {
            List<object> _goodsList = JsonDecode.toList(JsonKey.Goods, data);
            for (int idx = 0; idx < _goodsList.Count; idx++)
            {
                List<object> _list = (List<object>)_goodsList[idx];
                MoneyType _type = (MoneyType)Convert.ToInt32(_list[0]);
                long _gNum = Convert.ToInt64(_list[1]);

                long _goodsNum = _gNum - UserMain.instance.get_ItemCount(_type, 0);
                UserMain.instance.updateSeverPoint(_type, _gNum);
                listItem.Add(new GetItemData(_type, 0, _goodsNum));
            }
        }

        // Shows all gathered rewards in one popup; if none of the keys are present, the list
        // passed is empty.
        UIManager.instance.make_GetItemPopup(listItem);

        // Marks the event as rewarded in EventManager and in m_ComSta; a later set_GetRewardBtn
        // call then shows the off button.
        EventManager.instance.update_EventDataComState(m_pEventData.evtType, m_pEventData.nIDX, KEventComSta.RewardCom);
        m_ComSta = KEventComSta.RewardCom;
    }
}
