/*
 * Shows one guild member slot with a unit icon, name, leader mark, power, job-type icon, rank
 * title and "no unit" texts. Three entry points fill it: set_UnitData from member data and a rank,
 * set_EnemyUnitData for a non-clickable enemy slot, and set_UnitData from a name and a bare unit.
 * set_Option toggles the shared parts together. A click goes to the delegate from set_BtnDel if
 * one is set, and otherwise opens the own or member info window. Release frees the created unit
 * icon and effect.
 */
using UnityEngine;

public class GuildUnitIconObj : MonoBehaviour {
    public Transform m_NickBackTr;
    private GuildUserData m_UserData;
    /// <summary>
    /// Zero-based; values below 3 get a rank title sprite.
    /// </summary>
    private int m_nGuildMemberRanking;
    public tk2dSprite m_LeaderIcon;
    public GameObject m_NormalIconTitle;
    public tk2dSprite m_RankIconTitle;
    public tk2dSprite m_UnitTypeIcon;
    public TextReSize m_UserName;
    private Unit_IconObj m_UnitIcon;
    public Transform m_UnitIconTr;
    public GameObject m_NoneTextObj;
    public TextLabel m_NoneText;
    public TextLabel m_MemberNoneText;
    public TextMesh m_Power;
    public tk2dUIItem m_Collider;
    public GameObject m_FirstIcon;
    public GameObject m_SupportIcon;
    private GameObject m_Effect;
    private GuildUnitIconObjDel m_Del;
    private bool m_bFirstTeam;

    public GuildUserData userData {
        get { return m_UserData; }
    }

    public bool bFirstTeam {
        get { return m_bFirstTeam; }
        set { m_bFirstTeam = value; }
    }

    private void Start() {
        m_Collider.OnClick += Open_UserInfo;
    }

    /// <summary>
    /// When _bActive is false both badges are hidden, but _bFirstTeam is still recorded.
    /// </summary>
    public void set_FirstTeam(bool _bActive, bool _bFirstTeam) {
        if (_bActive) {
            m_FirstIcon.SetActive(_bFirstTeam);
            m_SupportIcon.SetActive(!_bFirstTeam);
        } else {
            m_FirstIcon.SetActive(false);
            m_SupportIcon.SetActive(false);
        }
        m_bFirstTeam = _bFirstTeam;
    }

    public void set_BtnDel(GuildUnitIconObjDel _del) {
        m_Del = _del;
    }

    public void set_SmallNick() {
        m_NickBackTr.localScale = Vector3.one * 0.8f;
        m_LeaderIcon.transform.localScale = Vector3.one * 0.8f;
        m_LeaderIcon.transform.localPosition = new Vector3(-40f, 48f, -6f);
    }

    /// <summary>
    /// The collider is disabled so Open_UserInfo cannot fire for enemy slots. The rank title and
    /// none text are hidden before the null check, so an empty slot is still cleared. Power here
    /// shows battlePoint, while member slots show unitData.power.
    /// </summary>
    public void set_EnemyUnitData(GuildUserData _userData) {
        m_UserData = _userData;
        set_SmallNick();
        m_RankIconTitle.gameObject.SetActive(false);
        m_NoneTextObj.SetActive(false);
        m_Collider.enabled = false;

        if (m_UserData == null) {
            return;
        }

        m_UserName.text = _userData.userNick;
        m_LeaderIcon.gameObject.SetActive(false);

        // Only a positive table id gets an icon, type sprite and power; otherwise just the name
        // shows.
        if (m_UserData.guildUnitData.unitData.unitTableID > 0) {
            m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, DefineClass.gUIZFrontPos);
            m_UnitIcon.collider.enabled = false;
            m_UnitIcon.set_UnitData(m_UserData.guildUnitData.unitData);
            m_UnitIcon.hide_Level(true);
            m_UnitIcon.hide_Effect();

            // The shared builder is cleared before reuse, then fills the job-type sprite name with
            // the attack type as an integer.
            TextData.commonStringBuilder.Length = 0;
            TextData.commonStringBuilder.AppendFormat(TextData.JobTypeIcon, (int)m_UserData.guildUnitData.unitData.unitTableData.attackType);
            m_UnitTypeIcon.SetSprite(TextData.commonStringBuilder.ToString());

            m_Power.gameObject.SetActive(true);
            m_Power.text = m_UserData.guildUnitData.battlePoint.ToString();
        }
    }

    public void set_UnitData(GuildUserData _userData, int _memberRank) {
        m_UserData = _userData;
        m_nGuildMemberRanking = _memberRank;

        // Empty slot: set_Option hides the title, type icon and both none texts, and the leader
        // mark and power are hidden too.
        if (m_UserData == null) {
            set_Option(true, true, true, true);
            m_LeaderIcon.gameObject.SetActive(false);
            m_Power.gameObject.SetActive(false);
            return;
        }

        m_UserName.text = _userData.userNick;

        // The leader uses sprite 114 and the sub-leader 118; leader wins if both are set.
        if (m_UserData.bLeader || m_UserData.bSubLeader) {
            m_LeaderIcon.gameObject.SetActive(true);
            m_LeaderIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, m_UserData.bLeader ? 114 : 118));
        } else {
            m_LeaderIcon.gameObject.SetActive(false);
        }

        m_Power.gameObject.SetActive(m_UserData.guildUnitData.unitData.unitTableID == 0);

        // No unit: the type icon is hidden, the own slot shows the my-unit none text and other
        // slots show the member none text.
        if (m_UserData.guildUnitData.unitData.unitTableID == 0) {
            set_Option(false, true, !m_UserData.bMyUnit, m_UserData.bMyUnit);
            m_Power.gameObject.SetActive(false);
            return;
        }

        set_Option(false, false, true, true);
        // Example: rank 0 hides the plain title and shows the BloodAlliance_Rank_1 sprite; rank 3
        // and above keep the plain title.
        if (m_nGuildMemberRanking < 3) {
            hide_NormalIconTitle(true);
            hide_RankIconTitle(false, m_nGuildMemberRanking);
        }

        m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, DefineClass.gUIZFrontPos);
        m_UnitIcon.collider.enabled = false;
        m_UnitIcon.set_UnitData(m_UserData.guildUnitData.unitData);
        m_UnitIcon.hide_Level(true);
        m_UnitIcon.hide_Effect();

        TextData.commonStringBuilder.Length = 0;
        TextData.commonStringBuilder.AppendFormat(TextData.JobTypeIcon, (int)m_UserData.guildUnitData.unitData.unitTableData.attackType);
        m_UnitTypeIcon.SetSprite(TextData.commonStringBuilder.ToString());

        m_Power.gameObject.SetActive(true);
        m_Power.text = m_UserData.guildUnitData.unitData.power.ToString();

        // The own unit gets a one-shot effect sized to its world x scale. It is kept in m_Effect
        // so Release can destroy it.
        if (m_UserData.bMyUnit) {
            m_Effect = EffectManager.instance.addUIOneShotEffect("UI_Ch_Line_6", m_UnitIconTr, new Vector3(0f, 0f, -2f));
            ParticleSize particleSize = m_Effect.GetComponent<ParticleSize>();
            particleSize.SetSize(m_Effect.transform.lossyScale.x);
        }
    }

    public void set_UnitData(string _name, UnitData _unit) {
        m_UserName.text = _name;
        set_Option(false, false, true, true);

        // The icon is created only for a non-null unit with a nonzero table id; power shows "0"
        // for a null unit.
        bool hasUnit = _unit != null && _unit.unitTableID != 0;

        if (hasUnit) {
            m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, DefineClass.gUIZFrontPos);
            m_UnitIcon.collider.enabled = false;
            m_UnitIcon.set_UnitData(_unit);
            m_UnitIcon.hide_Level(true);
            m_UnitIcon.hide_Effect();
        }

        m_Power.gameObject.SetActive(true);
        m_Power.text = _unit != null ? _unit.power.ToString() : "0";
        m_LeaderIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each true argument hides its part, and the rank title is always hidden here. The last two
    /// calls both set m_Power visibility, so _memNone decides it; callers that need power visible
    /// set it again afterwards.
    /// </summary>
    private void set_Option(bool _nTitle, bool _type, bool _myNone, bool _memNone) {
        hide_NormalIconTitle(_nTitle);
        hide_RankIconTitle(true, 0);
        hide_UnitTypeIcon(_type);
        hide_MyUnitNoneText(_myNone);
        hide_MemberUnitNoneText(_memNone);
    }

    private void hide_NormalIconTitle(bool _bHide) {
        m_NormalIconTitle.SetActive(!_bHide);
    }

    /// <summary>
    /// _rank is zero-based, so the sprite suffix is _rank + 1.
    /// </summary>
    private void hide_RankIconTitle(bool _bHide, int _rank) {
        m_RankIconTitle.gameObject.SetActive(!_bHide);
        if (!_bHide) {
            m_RankIconTitle.SetSprite(string.Format("BloodAlliance_Rank_{0}", _rank + 1));
        }
    }

    /// <summary>
    /// Shifts the title and name right when the type icon is visible.
    /// </summary>
    private void hide_UnitTypeIcon(bool _bHide) {
        m_UnitTypeIcon.gameObject.SetActive(!_bHide);
        m_NormalIconTitle.transform.localPosition = new Vector3(_bHide ? 0f : 5f, 75f, -8f);
        m_UserName.transform.localPosition = new Vector3(_bHide ? 0f : 9f, 74f, -9f);
    }

    private void hide_MyUnitNoneText(bool _bHide) {
        m_NoneTextObj.SetActive(!_bHide);
        if (!_bHide) {
            m_NoneText.text = TextData.UI_Yellow(TextData.GuildUIText[15]);
            // Registers the text as tutorial button 64 only on the local user's own slot.
            if (m_UserData != null && m_UserData.userID == UserMain.instance.UserID) {
                TutoManager.instance.BtnAdd(64, m_NoneTextObj);
            }
        }
        m_Power.gameObject.SetActive(_bHide);
    }

    private void hide_MemberUnitNoneText(bool _bHide) {
        m_MemberNoneText.gameObject.SetActive(!_bHide);
        m_MemberNoneText.text = TextData.UI_Yellow(TextData.GuildUIText[15]);
        m_Power.gameObject.SetActive(_bHide);
    }

    /// <summary>
    /// A set delegate takes priority, and nothing else runs. Otherwise the data is stored in
    /// GameData before the window opens.
    /// </summary>
    private void Open_UserInfo() {
        if (m_Del != null) {
            m_Del(this);
            return;
        }

        if (m_UserData == null) {
            return;
        }

        GameData.GuildUserData = m_UserData;
        if (m_UserData.bMyUnit) {
            UIManager.instance.addUIMenu(UI_InfoType.GuildMyInfoWindow);
        } else {
            GameData.GuildMemberRanking = m_nGuildMemberRanking;
            UIManager.instance.addUIMenu(UI_InfoType.GuildMemberInfoWindow);
        }
    }

    public void Release() {
        if (m_UnitIcon != null) {
            m_UnitIcon.Release();
        }
        if (m_Effect != null) {
            Destroy(m_Effect);
        }
    }
}
