/*
 * Shows one selectable guild boss raid entry: the boss icon, stage name, maximum black coin reward
 * and required battle points, plus a button whose state depends on the guild's current raid.
 * set_Boss fills the row and calls reset_Btn. reset_Btn can swap the row between the normal and
 * Jin versions of the same stage by calling set_Boss again. The boss icon loads asynchronously and
 * appears in imageLoadComDel. A button press passes the item to the delegate given to init.
 */
using UnityEngine;


public class BossRaidSelectListItemRH : MonoBehaviour
{
    public tk2dSprite m_bossIcon;
    public TextMesh m_bossNameTxt;
    public TextLabel m_MaxRewardText;
    public TextMesh m_MaxRewardTextNum;
    public TextMesh m_NeedBattlePointTitle;
    public TextMesh m_NeedBattlePointNum;
    public tk2dSlicedSprite m_BtnBack;
    public tk2dSprite m_BtnTextSp;
    public tk2dUIItem m_cmdBtn;

    // 본인 데이터
    private GuildRaidData m_pGuildRaidData;
    public GuildRaidData raidData { get { return m_pGuildRaidData; } }
    private GuildRaidTableData m_pGuildTableData;
    public GuildRaidTableData raidTableData { get { return m_pGuildTableData; } }

    private string m_sImgName;
    private int iconSpriteID;
    /// <summary>
    /// True while the row shows the JinRaidBoss version of its stage; reset_Btn compares this to
    /// the guild's set stage to decide whether to reload.
    /// </summary>
    private bool m_bJin;

   private BossRaidBtnState m_BtnState;
    public BossRaidBtnState btnState { get { return m_BtnState; } }


    /// <summary>
    /// Receives this item on a button press; stays null until init is called, in which case a click
    /// does nothing.
    /// </summary>
    Delegate_Object m_Del;
    void Start()
    {
        m_cmdBtn.OnClick += CmdBtnUI;
    }

    public void init( Delegate_Object _del )
    {
        m_Del= _del;
    }

    // Boss 계승
    public void set_Boss(GuildRaidData _raidData, GuildRaidTableData _pData)
    {
        m_pGuildRaidData = _raidData;
        m_pGuildTableData = _pData;

        var unittableData = TableDataManager.instance.get_UnitTable(raidTableData.BossMonIdx);

        m_bossIcon.gameObject.SetActive(false);
        // Sprite name is the boss asset ID divided by ten, e.g. assetID 1234 gives 123. When it
        // changes, the previously loaded collection is released before a new load.
        var spriteID = unittableData.assetID / 10;
        if (spriteID != iconSpriteID)
        {
            iconSpriteID = spriteID;
            if (!string.IsNullOrEmpty(m_sImgName))
                AssetManager.instance.ReleaseAsset(m_sImgName);
        }
        m_sImgName = AssetManager.instance.LoadSpriteCollection( MoneyType.Mon, imageLoadComDel);

        m_bossNameTxt.text = TableDataManager.instance.get_StageTableData(raidTableData.StgIDX).stageName;

        m_MaxRewardText.text = TextData.GuildUIText[87];
        m_MaxRewardTextNum.text = raidTableData.get_MaxRewardBlackCoin().ToString();

        m_NeedBattlePointTitle.text = TextData.FormatText(TextData.StatInfoText[41],TextData.GuildUIText[13]);
        m_NeedBattlePointNum.text = raidTableData.ClrBattlePoint.ToString();

        // reset_Btn can call set_Boss again. It stops after one extra pass because m_bJin then
        // matches the set stage.
        reset_Btn();
    }

	public void refresh_Item()
	{
		reset_Btn();
	}

    /// <summary>
    /// First keeps the row's normal or Jin version in step with the guild's set stage, then picks
    /// one of three button states.
    /// </summary>
    public void reset_Btn()
    {
        var nSetStageData = new StageData(raidData.SetStgIdx);
        var SelectedStageData  = new StageData(raidTableData.StgIDX);

        // In the same world as the guild's set stage, the row follows the set stage's dungeon
        // type. If it differs from what is shown, the row reloads with the table data for the
        // other type at the same world and stage number.
        if (nSetStageData.worldNum == SelectedStageData.worldNum)
        {
            bool isJin = nSetStageData.dungeonType == DungeonType.JinRaidBoss;
            if (isJin != m_bJin)
            {
                m_bJin = isJin;
                var newOpenSatge = new StageData(m_bJin ? DungeonType.JinRaidBoss : DungeonType.RaidBoss, SelectedStageData.worldNum, SelectedStageData.stageNum);
                set_Boss(raidData, TableDataManager.instance.get_GuildRaidTableData(newOpenSatge.stageIndex));
            }
        }
        else if (m_bJin)
        {
            m_bJin = false;
            var newOpenSatge = new StageData(DungeonType.RaidBoss, SelectedStageData.worldNum, SelectedStageData.stageNum);
            set_Boss(raidData, TableDataManager.instance.get_GuildRaidTableData(newOpenSatge.stageIndex));
        }

        // The button states, checked in order: already the guild's stage (disabled), battle points
        // above the guild total (disabled), otherwise Change (enabled).
        if (raidData.SetStgIdx == raidTableData.StgIDX)
        {
            m_BtnTextSp.SetSprite(TextData.FormatText(TextData.ButtonText, 155));
            m_BtnBack.SetSprite(TextData.CommonButton_eOn);
            m_cmdBtn.enabled = false;
            m_BtnState = BossRaidBtnState.Select;
        }
        else if (raidTableData.ClrBattlePoint > GuildManager.instance.myGuildData.totalBattlePoint)
        {
            m_BtnTextSp.SetSprite(TextData.FormatText(TextData.ButtonText, 156));
            m_BtnBack.SetSprite(TextData.CommonButton_Disable);
            m_cmdBtn.enabled = false;
            
            m_BtnState = BossRaidBtnState.NeedBattlePoint;
        }
        else
        {
            m_BtnTextSp.SetSprite(TextData.FormatText(TextData.ButtonText, 154));
            m_BtnBack.SetSprite(TextData.CommonButton_eOff);
            m_cmdBtn.enabled = true;
            m_BtnState = BossRaidBtnState.Change;


        }
    }


    /// <summary>
    /// Load callback for set_Boss. It picks the sprite by the iconSpriteID stored before the load,
    /// so a later set_Boss that changed the ID also changes which sprite is set.
    /// </summary>
    private void imageLoadComDel(string _imgName)
    {
        m_bossIcon.gameObject.SetActive(true);
        AssetManager.instance.setAssetSprite(_imgName, m_bossIcon, iconSpriteID.ToString());
    }

    //리스트 아이템 삭제

    public void Release()
    {
        // Clearing the name after release keeps a second Release, or a later set_Boss, from
        // releasing the same asset again.
        if (!string.IsNullOrEmpty(m_sImgName))
        {
            AssetManager.instance.ReleaseAsset(m_sImgName);
            m_sImgName = null;
        }

    }

    void CmdBtnUI()
    {
        if (m_Del != null)
            m_Del(this);
    }
}
