/*
 * Guild settings panel. It shows the guild's name, intro, notice, join type and minimum level, and
 * opens child windows to edit the texts or to open the sub-leader and leader-leave windows.
 * Initialize must run first: it copies the current values from myGuildData into the labels and two
 * cursors. The arrow buttons change those cursors locally and wrap around. OutBtn compares the
 * intro and notice labels and both cursors with the stored guild data. It sends SendSetGuildOption
 * only when something differs, and on the reply stores the server's values through
 * update_MyGuildOption. The panel then destroys itself and brings the underlying UI back. The
 * guild name is not part of that comparison.
 */
using UnityEngine;

public class GuildOption : MonoBehaviour
{
    public GuildInfo m_RankingIcon;

    GuildData m_GuildData;

    public TextReSize m_GuildNameText;
    public TextReSize m_GuildIntroText;
    public TextReSize m_GuildNoticeText;
    public tk2dUIItem m_ChangeNameBtn;
    public tk2dUIItem m_ChangeIntroBtn;
    public tk2dUIItem m_ChangeNoticeBtn;

    public TextMesh m_JoinTypeText;
    /// <summary>
    /// Holds two labels indexed by m_JoinTypeCursor; Initialize fills them.
    /// </summary>
    string[] JoinTypeText = new string[2];
    public tk2dUIItem m_JoinType_LB;
    public tk2dUIItem m_JoinType_RB;
    /// <summary>
    /// Starts from the guild's joinType and indexes the two-entry label array, so it has to stay at
    /// 0 or 1.
    /// </summary>
    int m_JoinTypeCursor;

    public TextMesh m_MinLvText;
    public tk2dUIItem m_MinLv_LB;
    public tk2dUIItem m_MinLv_RB;
    /// <summary>
    /// Starts from the guild's limitLevel; the arrow buttons keep it between 20 and
    /// DefineClass.MAX_UNITLEVEL.
    /// </summary>
    int m_MinLvCursor;

    public tk2dUIItem m_LeaveBtn;
    public tk2dUIItem m_SubLeaderSetBtn;

    public tk2dUIItem m_OutBtn;

    void Start()
    {
        m_ChangeNameBtn.OnClick += ChangeName;
        m_ChangeIntroBtn.OnClickUIItem += ChangeText;
        m_ChangeNoticeBtn.OnClickUIItem += ChangeText;

        m_JoinType_LB.OnClickUIItem += ChangeJoinTypeBtn;
        m_JoinType_RB.OnClickUIItem += ChangeJoinTypeBtn;
        m_MinLv_LB.OnClickUIItem += ChangeMinLvBtn;
        m_MinLv_RB.OnClickUIItem += ChangeMinLvBtn;

        m_LeaveBtn.OnClick += Leave;
        m_SubLeaderSetBtn.OnClick += SubLeaderSetUI;

        m_OutBtn.OnClick += OutBtn;
    }

    public void Initialize()
    {
        m_GuildData = GuildManager.instance.myGuildData;

        m_RankingIcon.set_Data(m_GuildData);
        m_GuildNameText.text = m_GuildData.name;
        m_GuildIntroText.text = m_GuildData.info;
        m_GuildNoticeText.text = m_GuildData.notice;

        m_JoinTypeCursor = m_GuildData.joinType;
        JoinTypeText[0] = TextData.GuildUIText[41];
        JoinTypeText[1] = TextData.GuildUIText[42];

        m_MinLvCursor = m_GuildData.limitLevel;

        ChangeJoinType();
        ChangeMinLv();

        // The leave and sub-leader buttons appear only when the guild has more than one member.
        m_LeaveBtn.gameObject.SetActive(m_GuildData.guildUserList.Count <= 1 ? false : true);
        m_SubLeaderSetBtn.gameObject.SetActive(m_GuildData.guildUserList.Count <= 1 ? false : true);
    }

    void ChangeName()
    {
        // The rename confirmation opens only if checkPlayerPoint passes for 50 GoBell; otherwise
        // nothing happens here.
        if (UserMain.instance.checkPlayerPoint(MoneyType.GoBell, 50))
        {
            PopupData data = new PopupData(PopupType.Choise, string.Empty, string.Format(TextData.PopUpText[83], 50), ChangeNameResult);
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, data);
        }
    }

    void ChangeNameResult(PopResult _result, object _param)
    {
        switch (_result)
        {
            case PopResult.Yes:
                ChangeText(m_ChangeNameBtn);
                break;
        }
    }

    void ChangeText(tk2dUIItem _btn)
    {
        // Name is the default, so a button that matches none of the three opens a name edit.
        GuildChangeTextType ChangeType = GuildChangeTextType.Name;

        if (_btn == m_ChangeNameBtn)
            ChangeType = GuildChangeTextType.Name;
        else if (_btn == m_ChangeIntroBtn)
            ChangeType = GuildChangeTextType.Intro;
        else if (_btn == m_ChangeNoticeBtn)
            ChangeType = GuildChangeTextType.Notice;

        GameObject Obj = Instantiate(Resources.Load("UI_RH/GuildUI/ChangeGuildInfoWindow")) as GameObject;
        ChangeGuildInfoWindow IntroChange = Obj.GetComponent<ChangeGuildInfoWindow>();
        // Each edit window is instantiated fresh and parented under this panel at local z -100.
        IntroChange.transform.parent = transform;
        IntroChange.transform.localPosition = new Vector3(0f, 0f, -100f);

        switch(ChangeType)
        {
            case GuildChangeTextType.Name:
                // The matching label field is passed by ref together with the edit type. OutBtn
                // later reads the intro and notice label texts when deciding what to send.
                IntroChange.Initialize(ref m_GuildNameText, ChangeType);
                break;
            case GuildChangeTextType.Intro:
                IntroChange.Initialize(ref m_GuildIntroText, ChangeType);
                break;
            case GuildChangeTextType.Notice:
                IntroChange.Initialize(ref m_GuildNoticeText, ChangeType);
                break;
        }
    }

    void ChangeJoinTypeBtn(tk2dUIItem _btn)
    {
        if (_btn == m_JoinType_LB)
        {
            // Join type wraps: left from 0 goes to 1, and right from 1 goes to 0.
            m_JoinTypeCursor--;
            if (m_JoinTypeCursor < 0)
                m_JoinTypeCursor = 1;
        }
        else if (_btn == m_JoinType_RB)
        {
            m_JoinTypeCursor++;
            if (m_JoinTypeCursor > 1)
                m_JoinTypeCursor = 0;
        }

        ChangeJoinType();
    }

    void ChangeJoinType()
    {
        m_JoinTypeText.text = JoinTypeText[m_JoinTypeCursor];
    }

    void ChangeMinLvBtn(tk2dUIItem _btn)
    {
        if (_btn == m_MinLv_LB)
        {
            // Minimum level wraps: left from 20 jumps to MAX_UNITLEVEL, and right past
            // MAX_UNITLEVEL returns to 20.
            m_MinLvCursor--;
            if (m_MinLvCursor < 20)
                m_MinLvCursor = (int)DefineClass.MAX_UNITLEVEL;
        }
        else if (_btn == m_MinLv_RB)
        {
            m_MinLvCursor++;
            if (m_MinLvCursor > (int)DefineClass.MAX_UNITLEVEL)
                m_MinLvCursor = 20;
        }

        ChangeMinLv();
    }

    void ChangeMinLv()
    {
        m_MinLvText.text = m_MinLvCursor.ToString();
    }

    void OutBtn()
    {
        // Any single difference sends one request carrying all four values; with no differences
        // the panel just closes.
        if (!m_GuildData.info.Equals(m_GuildIntroText.text) ||
            !m_GuildData.notice.Equals(m_GuildNoticeText.text) ||
            m_GuildData.joinType != m_JoinTypeCursor ||
            m_GuildData.limitLevel != m_MinLvCursor)
            NetManager.instance.SendSetGuildOption(m_GuildIntroText.text, m_GuildNoticeText.text, m_JoinTypeCursor, m_MinLvCursor, OptionSettingReceive);
        else
            CloseWindow();
    }

    void OptionSettingReceive(System.Collections.Generic.Dictionary<string, object> data)
    {
        PopUpManager.instance.addTimePopDialog(TextData.GuildUIText[43]);

        // The stored options come from the reply's fields, not from the local edits.
        string info = JsonDecode.toString(JsonKey.GudDec, data);
        string notice = JsonDecode.toString(JsonKey.GudNoti, data);
        int joinflg = JsonDecode.toInt(JsonKey.NowJoinFlg, data);
        int limitLv = JsonDecode.toInt(JsonKey.MinUserLv, data);
        GuildManager.instance.update_MyGuildOption(info, notice, joinflg, limitLv);

        CloseWindow();
    }

    void DeactivateResult(PopResult _result, object _param)
    {
        switch (_result)
        {
            case PopResult.Yes:
                // Yes sends SendGuildOut with the player's own UserID; other results do nothing.
                NetManager.instance.SendGuildOut(UserMain.instance.UserID, DeactivateReceive);
                break;
        }
    }

    void DeactivateReceive(System.Collections.Generic.Dictionary<string, object> data)
    {
        PopUpManager.instance.addTimePopDialog(TextData.PopUpText[86]);

        // Clears the guild index, destroys this panel, then releases and reopens the UI.
        UserMain.instance.GuildIdx = 0;

        Destroy(gameObject);
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }

    void SubLeaderSetUI()
    {
        GameObject Obj = Instantiate(Resources.Load("UI_RH/GuildUI/GuildSubLeaderSetWindow")) as GameObject;
        GuildSubLeaderSetWindow SubLeaderSetUI = Obj.GetComponent<GuildSubLeaderSetWindow>();
        SubLeaderSetUI.transform.parent = transform;
        SubLeaderSetUI.transform.localPosition = new Vector3(0f, 0f, -100f);
        // CloseWindow is handed over as a callback so the child window can also close this panel.
        SubLeaderSetUI.Initialize(CloseWindow);
    }

    void Leave()
    {
        GameObject Obj = Instantiate(Resources.Load("UI_RH/GuildUI/GuildLeaderLeaveWindow")) as GameObject;
        GuildLeaderLeaveWindow LeaveUI = Obj.GetComponent<GuildLeaderLeaveWindow>();
        LeaveUI.transform.parent = transform;
        LeaveUI.transform.localPosition = new Vector3(0f, 0f, -100f);
        LeaveUI.Initialize(CloseWindow);
    }

    void CloseWindow()
    {
        // Unlike the reply path above, closing here does not call release_UI before BringIn_UI.
        Destroy(gameObject);
        UIManager.instance.BringIn_UI();
    }
}
