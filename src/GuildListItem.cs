/*
 * Shows one guild row in a guild list and handles its join and detail buttons. set_Data unpacks a
 * positional data row into fields, wires the button handlers once, then pushes the values into the
 * child display components. A press subscribes TouchMoveUpdate to the tk2d input update so a drag
 * can be told apart from a tap. Release unsubscribes it and, if no drag was seen, either starts
 * the join flow (confirm popup, network request, result handling) or fetches the guild's details
 * and opens the enemy-info menu. The row's join flag decides the button sprite, the confirm text
 * and how the server's reply is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildListItem : MonoBehaviour {
    private int m_nGuildIdx;
    private int m_nGuildRanking;
    private int m_nGuildRankingPoint;
    /// <summary>
    /// Compared only against 0 and 1 in this class; it picks the button sprite, the confirm message
    /// and the branch in GuildJoinReceive.
    /// </summary>
    private int m_nNowJoinFlag;
    private string m_sGuildName;
    private string m_sGuildIntro;
    private int m_nGuildUserCnt;
    private int m_nGuildPower;
    /// <summary>
    /// Guards the one-time event subscription in set_Data.
    /// </summary>
    private bool m_bInit;

    public GuildInfo m_GuildInfo;
    public TextMesh m_GuildUserCnt;
    public TextMesh m_GuildPower;
    public tk2dUIItem m_DetailInfoBtn;
    public tk2dUIItem m_JoinBtn;
    public tk2dSprite m_JoinBtnText;

    /// <summary>
    /// Set once a drag is seen during the current press and cleared at the start of each press; a
    /// set value suppresses the button action on release.
    /// </summary>
    private bool m_bMoveScroll;

    public int guildIDX {
        get { return m_nGuildIdx; }
    }

    public int userCnt {
        get { return m_nGuildUserCnt; }
    }

    public int guildPower {
        get { return m_nGuildPower; }
    }

    /// <summary>
    /// Expects at least eight entries in this fixed order: index, ranking, ranking point, join
    /// flag, name, intro, user count, power. A shorter list throws ArgumentOutOfRangeException, and
    /// Convert throws on a value it cannot convert.
    /// </summary>
    public void set_Data(List<object> data) {
        int index = 0;
        m_nGuildIdx = Convert.ToInt32(data[index++]);
        m_nGuildRanking = Convert.ToInt32(data[index++]);
        m_nGuildRankingPoint = Convert.ToInt32(data[index++]);
        m_nNowJoinFlag = Convert.ToInt32(data[index++]);
        m_sGuildName = Convert.ToString(data[index++]);
        m_sGuildIntro = Convert.ToString(data[index++]);
        m_nGuildUserCnt = Convert.ToInt32(data[index++]);
        m_nGuildPower = Convert.ToInt32(data[index++]);

        // Subscribing only on the first call keeps repeated set_Data calls from adding duplicate
        // handlers, which would run an action more than once per release.
        if (!m_bInit) {
            m_bInit = true;
            m_JoinBtn.OnDownUIItem += CmdBtnDown;
            m_DetailInfoBtn.OnDownUIItem += CmdBtnDown;
            m_JoinBtn.OnReleaseUIItem += CmdBtnUp;
            m_DetailInfoBtn.OnReleaseUIItem += CmdBtnUp;
        }

        set_GuildListItem();
    }

    private void set_GuildListItem() {
        m_GuildInfo.set_GuildName(m_sGuildName);
        m_GuildInfo.set_GuildIntro(m_sGuildIntro);
        m_GuildInfo.set_RankIcon(m_nGuildRanking);
        m_GuildInfo.set_TotalPower(m_nGuildPower);

        m_GuildUserCnt.text = TextData.FormatText(TextData.StatInfoText[9], m_nGuildUserCnt, DefineClass.MAX_GUILD_USERNUM);
        m_GuildPower.text = m_nGuildPower.ToString();

        // Flag 0 selects sprite 123 and any other value selects 158, the same 0 versus non-0 split
        // JoinBtn uses for its message.
        int buttonTextId = m_nNowJoinFlag == 0 ? 123 : 158;
        m_JoinBtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, buttonTextId));
    }

    /// <summary>
    /// Clears the drag flag and UIManager's shared move timer, then watches input every frame until
    /// the release handler unsubscribes.
    /// </summary>
    private void CmdBtnDown(tk2dUIItem _Item) {
        m_bMoveScroll = false;
        UIManager.instance.touchMoveTime = 0f;
        tk2dUIManager.Instance.OnInputUpdate += TouchMoveUpdate;
    }

    private void CmdBtnUp(tk2dUIItem _Item) {
        // Unsubscribing comes before the drag check so the watcher also stops when the release
        // counts as a scroll.
        tk2dUIManager.Instance.OnInputUpdate -= TouchMoveUpdate;

        if (m_bMoveScroll) {
            return;
        }

        // Only the join and detail buttons subscribe to this handler, so any item other than the
        // join button means the detail button.
        if (_Item == m_JoinBtn) {
            JoinBtn();
        } else {
            GuildDetailInfo();
        }
    }

    /// <summary>
    /// With a touch, only the Moved phase adds to the move timer, and a y delta counts only after
    /// more than 0.2 s of movement; any other phase resets the timer. Without touches the mouse Y
    /// axis is used directly, so any mouse movement counts at once.
    /// </summary>
    private void TouchMoveUpdate() {
        if (m_bMoveScroll) {
            return;
        }

        float moveDelta = 0f;
        if (Input.touchCount > 0) {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Moved) {
                UIManager.instance.touchMoveTime += Time.deltaTime;
                if (UIManager.instance.touchMoveTime > 0.2f) {
                    moveDelta = -touch.deltaPosition.y;
                }
            } else {
                UIManager.instance.touchMoveTime = 0f;
            }
        } else {
            moveDelta = -Input.GetAxis(TextData.MouseY);
        }

        if (moveDelta != 0f) {
            m_bMoveScroll = true;
        }
    }

    private void JoinBtn() {
        // The confirm text is formatted with the guild name; choosing Yes continues in
        // GuildJoinPopResult.
        string messageFormat = m_nNowJoinFlag == 0 ? TextData.GuildUIText[85] : TextData.GuildUIText[86];
        PopupData popupData = new PopupData(PopupType.Choise, string.Empty, string.Format(messageFormat, m_sGuildName), GuildJoinPopResult);
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, popupData);
    }

    private void GuildJoinPopResult(PopResult _result, object _param) {
        if (_result == PopResult.Yes) {
            NetManager.instance.SendGuildJoin(m_nGuildIdx, UserMain.instance.get_PartyPower(DungeonType.Normal), GuildJoinReceive);
        }
    }

    private void GuildJoinReceive(Dictionary<string, object> data) {
        // The reply flag is compared with this row's flag: 0/0 and 1/0 only show a message, while
        // 1/1 and 0/1 store this guild as the user's guild and replace the UI with the guild main
        // menu. For those two, the alert is skipped once the first-join tutorial flag is set.
        // Other values do nothing.
        int joinFlag = JsonDecode.toInt(JsonKey.NowJoinFlg, data);

        if (m_nNowJoinFlag == 0 && joinFlag == 0) {
            PopUpManager.instance.addAlertPopDialog(string.Format(TextData.PopUpText[71], TextData.UI_Orange(m_sGuildName)));
        } else if (m_nNowJoinFlag == 1 && joinFlag == 1) {
            if (!TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_FIRST_JOIN_GUILD)) {
                PopUpManager.instance.addAlertPopDialog(string.Format(TextData.PopUpText[72], TextData.UI_Orange(m_sGuildName)));
            }
            UserMain.instance.GuildIdx = m_nGuildIdx;
            UIManager.instance.release_UI();
            UIManager.instance.addUIMenu(UI_InfoType.GuildMain);
        } else if (m_nNowJoinFlag == 0 && joinFlag == 1) {
            if (!TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_FIRST_JOIN_GUILD)) {
                PopUpManager.instance.addAlertPopDialog(string.Format(TextData.PopUpText[93], TextData.UI_Orange(m_sGuildName)));
            }
            UserMain.instance.GuildIdx = m_nGuildIdx;
            UIManager.instance.release_UI();
            UIManager.instance.addUIMenu(UI_InfoType.GuildMain);
        } else if (m_nNowJoinFlag == 1 && joinFlag == 0) {
            PopUpManager.instance.addAlertPopDialog(TextData.PopUpText[94]);
        }
    }

    private void GuildDetailInfo() {
        NetManager.instance.SendGuildDetailInfo(m_nGuildIdx, GuildDetailInfoReceive);
    }

    /// <summary>
    /// Only the first entry of the returned list is used, so an empty list throws. The guild data
    /// is stored on GuildManager before the menu is opened.
    /// </summary>
    private void GuildDetailInfoReceive(Dictionary<string, object> _data) {
        List<object> guildList = JsonDecode.toList(JsonKey.MatchBldAlcLst, _data);
        Dictionary<string, object> guildEntry = (Dictionary<string, object>)guildList[0];
        GuildManager.instance.enemyGuildData = new GuildData(guildEntry, false);
        UIManager.instance.addUIMenu(UI_InfoType.GuildBattleEnemyInfo);
    }
}
