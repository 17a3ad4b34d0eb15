/*
 * Shows one guild raid boss. set_Boss finds the boss unit's sprite id, the stage name and whether
 * the stage is a Jin raid boss stage, then fills the icon and texts. The icon loads through
 * AssetManager with a callback, and imageLoadComDel shows it when the load completes. m_sImgName
 * and iconSpriteID persist between calls so the same boss isn't loaded twice, and Release frees
 * the loaded collection.
 */
using UnityEngine;

/// <summary>
/// 길드 레이드에서 목표로 정한(또는 열린) 보스: 아이콘, 스테이지 이름, 진 보스면 진을 연 길드원.
/// m_EffectTr 은 진 보스 승급 이펙트 자리.
/// </summary>
public class SelectBossInfoWindow : MonoBehaviour
{
    public tk2dSprite m_BossIcon;
    public TextMesh m_BossNameText;
    public TextMesh m_JinUserText;
    public GameObject m_JinMarkObj;
    public Transform m_EffectTr;

    private GuildRaidData m_pGuildRaidData;
    private GuildRaidTableData m_pGuildTableData;

    private string m_sImgName;
    private int iconSpriteID;

    public void init()
    {
        m_BossIcon.gameObject.SetActive(false);
        m_BossNameText.text = string.Empty;
        m_JinUserText.text = string.Empty;
        m_JinMarkObj.SetActive(false);
    }

    public void set_Boss(GuildRaidData _raidData, GuildRaidTableData _pData)
    {
        m_pGuildRaidData = _raidData;
        m_pGuildTableData = _pData;

        // With no table row, the earlier boss stays on screen, though the raid data above is
        // already replaced.
        if (m_pGuildTableData == null)
            return;

        var unittableData = TableDataManager.instance.get_UnitTable(m_pGuildTableData.BossMonIdx);

        // 같은 보스면 아이콘은 그대로 둔다.
        var spriteID = unittableData.assetID / 10;
        // The sprite id is assetID / 10 by integer division; for example assetID 10453 gives 1045.
        // A reload happens when that id changes or nothing is loaded yet.
        if (spriteID != iconSpriteID || string.IsNullOrEmpty(m_sImgName))
        {
            iconSpriteID = spriteID;
            // The previous collection is released before the new load, so at most one is held.
            if (!string.IsNullOrEmpty(m_sImgName))
                AssetManager.instance.ReleaseAsset(m_sImgName);

            // The icon stays hidden until the load callback, so the old boss's sprite isn't shown
            // in the meantime.
            m_BossIcon.gameObject.SetActive(false);
            m_sImgName = AssetManager.instance.LoadSpriteCollection(MoneyType.Mon, imageLoadComDel);
        }

        m_BossNameText.text = TableDataManager.instance.get_StageTableData(m_pGuildTableData.StgIDX).stageName;

        // The dungeon type comes from the stage index bits above 12, decoded by StageData.
        bool bJin = new StageData(m_pGuildTableData.StgIDX).dungeonType == DungeonType.JinRaidBoss;
        m_JinMarkObj.SetActive(bJin);

        GuildUserData jinUser = bJin ? m_pGuildRaidData.get_JinUser() : null;
        m_JinUserText.text = (jinUser != null) ? jinUser.userNick : string.Empty;
    }

    private void imageLoadComDel(string _imgName)
    {
        m_BossIcon.gameObject.SetActive(true);
        AssetManager.instance.setAssetSprite(_imgName, m_BossIcon, iconSpriteID.ToString());
    }

    public void Release()
    {
        if (!string.IsNullOrEmpty(m_sImgName))
        {
            AssetManager.instance.ReleaseAsset(m_sImgName);
            m_sImgName = null;
        }
        // With m_sImgName cleared as well, the next set_Boss always reloads the icon.
        iconSpriteID = 0;
    }
}
