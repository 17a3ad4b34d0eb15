/*
 * Shows one reward slot of a challenge track and forwards claims to a callback. set_ListItem
 * stores the mission, its slot index and a Delegate_Int, then shows either an item icon or a
 * currency sprite with the reward count. update_MissionState is given the current index, so only
 * the matching Clear slot gets a highlight effect. A click on a Clear slot calls the delegate with
 * this slot's index. Pressing and releasing opens and closes an info popup for currency rewards.
 */
using UnityEngine;

public class Challenge7ListItemRH : MonoBehaviour
{
    public EasyFontTextMesh m_DayText;
    public EasyFontTextMesh m_ItemCountText;
    public GameObject m_CheckIcon;

    public tk2dSprite m_ItemTypeIcon;
    public Transform m_ItemTr;
    Item_IconObj m_ItemIcon;
    public tk2dUIItem m_ItemTouchEvent;

    private MissionData m_pData;
    public MissionData missionData
    {
        get { return m_pData; }
    }
    GameObject m_MyEffect;

    GetItemData m_InfoItemData;

    Delegate_Int m_Del;
    int m_nIndex;

    void Start()
    {
        m_ItemTouchEvent.OnClick += TouchBtnUI;
        m_ItemTouchEvent.OnDown += DownBtnUI;
        m_ItemTouchEvent.OnRelease += ReleaseBtnUI;
    }

    public void set_ListItem(MissionData _pData,int _index, bool _bLast, Delegate_Int _del)
    {
        m_pData = _pData;
        m_nIndex = _index;
        m_Del = _del;
        bool bItemIcon = false;
        // These five reward types get a full item icon. Every other money type shows its currency
        // sprite and keeps a GetItemData with count 1, so only non-item rewards open the
        // press-and-hold info popup.
        switch (m_pData.table.moneyType)
        {
            case MoneyType.SoStn:
            case MoneyType.PmtMtr:
            case MoneyType.UpMtr:
            case MoneyType.MTRPMTMTR:
            case MoneyType.EtcIt:
            bItemIcon = true;
            break;
        }

        if(bItemIcon)
        {
            m_ItemIcon = UIManager.instance.MakeItemIconObj(m_ItemTr, Vector3.zero);
            m_ItemIcon.transform.localScale = Vector3.one;
            m_ItemIcon.set_IconData(m_pData.table.moneyType, m_pData.table.rewardIdx);
            m_ItemIcon.set_HaveNum(0L);
            m_ItemTypeIcon.gameObject.SetActive(false);
            m_InfoItemData = null;
        }
        else
        {
            m_ItemTypeIcon.SetSprite(TextData.UserPointSpriteName[(int)m_pData.table.moneyType]);
            m_InfoItemData = new GetItemData(m_pData.table.moneyType, m_pData.table.rewardIdx, 1L);
        }

        m_ItemCountText.Text = m_pData.table.rewardNum.ToString();
        m_DayText.Text = TextData.FormatText(TextData.EventUIText[4], m_pData.table.mainCategory);

        // The last slot hides its day label.
        if (_bLast)
        {
            m_DayText.gameObject.SetActive(false);
        }
    }

    public void update_MissionState(int _currentIndex)
    {
        this.m_CheckIcon.SetActive(m_pData.sta == MissionSta.Complete);
        if(m_pData.sta == MissionSta.Clear && _currentIndex == m_nIndex)
        {
            // The effect is created once and kept while this slot stays the current Clear slot;
            // any other state or index removes it.
            if(m_MyEffect == null)
            {
                m_MyEffect = EffectManager.instance.addUIOneShotEffect("UI_Ch_Line_6", m_ItemTr, new Vector3(0f, 0f, -2f));
            }
        }
        else
        {
            if(m_MyEffect != null)
            {
                Destroy(m_MyEffect);
                m_MyEffect = null;
            }
        }
    }

    public void Release()
    {
        if (m_ItemIcon != null)
        {
            m_ItemIcon.Release();
        }
    }

    void TouchBtnUI()
    {
        // Open, Close and Complete slots ignore clicks, so the delegate only ever receives indexes
        // of Clear slots.
        if (m_pData.sta != MissionSta.Clear)
            return;

        if(m_Del != null)
            m_Del(m_nIndex);
    }

    void DownBtnUI()
    {
        if(m_InfoItemData != null)
            UIManager.instance.make_ItemInfo(m_InfoItemData, transform);
    }
    void ReleaseBtnUI()
    {
        UIManager.instance.release_ItemInfo();
    }

}
