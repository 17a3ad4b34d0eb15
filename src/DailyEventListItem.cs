/*
 * One cell of the login-reward grid. It shows the day number, reward amount and icon, and an
 * optional VIP bonus label. Its background sprite and check mark follow whatever state the owning
 * popup pushes in. Taps send the day number to the owner's callback, and press/release are relayed
 * to the item icon.
 */
using UnityEngine;

public class DailyEventListItem : MonoBehaviour
{
    MissionTableData m_MissionData;

    public MissionTableData missionData
    {
        get
        {
            return m_MissionData;
        }
    }

    public TextMesh m_Day;
    public tk2dSlicedSprite m_ItemBack;

    public tk2dSprite m_GoodsType;
    Item_IconObj m_ItemIcon;
    public Transform m_ItemIconTr;

    public GameObject m_CheckMark;
    public EasyFontTextMesh m_Num;
    public tk2dUIItem m_Collider;

    /// <summary>
    /// Set by set_Data and called on click with this cell's day number, so set_Data must run before
    /// the cell can be tapped.
    /// </summary>
    GetMissionRewardDel m_Del;

    void Start()
    {
        m_Collider.OnDown       += Touch_Down;
        m_Collider.OnRelease    += Touch_Release;
        m_Collider.OnClick      += Touch_Event;
    }

    public GameObject m_vipBonusObj;
    public TextMesh m_vipText;
    public void set_Data(MissionTableData _data, GetMissionRewardDel _del)
    {
        m_MissionData = _data;
        m_Del = _del;

        m_Day.text = m_MissionData.subCategory.ToString();
        m_Num.Text = string.Format(TextData.StatInfoText[6], m_MissionData.rewardNum);

        make_ItemIcon(m_MissionData.moneyType, m_MissionData.rewardIdx);
        // The VIP label is shown only when doubleVipLv is positive.
        m_vipBonusObj.SetActive(_data.doubleVipLv > 0);
        if (_data.doubleVipLv > 0)
        {
            m_vipText.text = string.Format(TextData.StatInfoText[32], _data.doubleVipLv);
        }
    }

    void make_ItemIcon(MoneyType _type, int _tableID)
    {
        // Creates a new icon under m_ItemIconTr each time set_Data runs.
        m_ItemIcon = UIManager.instance.MakeItemIconObj(m_ItemIconTr, Vector3.zero);
        m_ItemIcon.transform.localScale = Vector3.one;
        m_ItemIcon.set_IconData(_type, _tableID);
        m_ItemIcon.hide_HaveNum(true);
    }

    /// <summary>
    /// Example with _subCat 5: day 5 gets Event_02, every other day gets Event_01, and only days
    /// 1–4 show the check mark.
    /// </summary>
    public void set_MissionState(int _subCat)
    {
        m_ItemBack.SetSprite(m_MissionData.subCategory != _subCat ? "Event_01" : "Event_02");
        m_CheckMark.SetActive(m_MissionData.subCategory < _subCat);
    }

    public void set_CheckMark(bool _isOpen)
    {
        m_CheckMark.SetActive(_isOpen);
    }

    public void GetRewardEffect()
    {
        m_CheckMark.SetActive(true);
        // Pops the check mark in from zero to full scale with a spring curve over 0.3 seconds.
        AnimateScale.Do(m_CheckMark, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, EZAnimation.spring, 0.3f);
    }

    void Touch_Event()
    {
        m_Del(m_MissionData.subCategory);
    }

    /// <summary>
    /// The icon exists only after set_Data, so both relays skip when it is null.
    /// </summary>
    void Touch_Down()
    {
        if (m_ItemIcon != null)
        {
            m_ItemIcon.Touch_Down();
        }
    }

    void Touch_Release()
    {
        if (m_ItemIcon != null)
        {
            m_ItemIcon.Touch_Release();
        }
    }
}
