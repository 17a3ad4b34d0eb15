/*
 * Shows the icon for one skill slot from unit table data, with no upgrade controls. SetSkill looks
 * the skill up in the unit's skill list, hides the icon until its texture loads, and shows the
 * info button only for viewable skills. Pressing the title calls the supplied delegate with true
 * and this object, and releasing it calls the delegate with false and null. Release returns the
 * texture asset and drops the delegate and unit data.
 */
using UnityEngine;

// This script can only be used in Tk2dPrefabObject! // 이 스크립트는 Tk2dPrefabObject에서만 사용됩니다!
public class Unit_SkillIconObj : MonoBehaviour
{
    public tk2dSpriteFromTexture m_SkillIcon;
    SkillTableData m_Data;
    public SkillTableData SkillData
    {
        get { return m_Data; }
    }
    string m_sIconAssetName;
    SkillIconObj_ClickDel m_IconDel;
    public tk2dUIItem m_Btn_SkillTitle;
    public tk2dUIItem m_Btn_SkillInfo;
    public int m_nSkillSlotIndex;
	public UnitTableData m_UnitTableData;
	
	void Start()
    {
        m_Btn_SkillTitle.OnDown += SkillIconDown;
        m_Btn_SkillTitle.OnRelease += SkillIconRelease;
        m_Btn_SkillInfo.OnDown += SkillInfo;
    }
	
    void Update()
    {
    }

    public void SetSkill(UnitTableData _UnitTable, int _skillIdx, SkillIconObj_ClickDel _del)
    {
        m_nSkillSlotIndex = _skillIdx;
        m_UnitTableData = _UnitTable;
        m_Data = TableDataManager.instance.get_SkillTableData(_UnitTable.aSkill[_skillIdx]);
        // Hidden here and shown again by skillTextureCompDel once the texture is ready.
        m_SkillIcon.gameObject.SetActive(false);

        m_sIconAssetName = AssetManager.instance.LoadSkillTex(m_Data.idx, skillTextureCompDel);
        
        m_IconDel = _del;

        m_Btn_SkillInfo.gameObject.SetActive(m_Data.isSkillView);
    }

    void SkillInfo()
    {
        // Reads the skill ID from the unit's list by slot rather than from m_Data, then closes
        // every open UI before opening the skill info window.
        GameData.SelectedSkillIDX = m_UnitTableData.aSkill[m_nSkillSlotIndex];
        UIManager.instance.Dismiss_AllUI();
        UIManager.instance.addUIMenu(UI_InfoType.Skill_InfoWindow);
    }

    private void skillTextureCompDel(string _name)
    {
        if (m_SkillIcon != null)
        {
            m_SkillIcon.gameObject.SetActive(true);
            m_SkillIcon.Clear();
            m_SkillIcon.Create(tk2dSpriteCollectionSize.ForTk2dCamera(), AssetManager.instance.getAssetTexture(_name), tk2dBaseSprite.Anchor.MiddleCenter, this.transform);
            // Uses the same scale as the upgradeable skill tiles.
            m_SkillIcon.transform.localScale = Unit_SkillObj.skillIconScale;
        }
    }

    public void Release()
    {
        if (!string.IsNullOrEmpty(m_sIconAssetName))
        {
            AssetManager.instance.ReleaseAsset(m_sIconAssetName);
        }
        m_sIconAssetName = string.Empty;
        m_IconDel = null;
		m_UnitTableData = null;
    }

    void SkillIconDown()
    {
        if (m_IconDel != null)
        {
            m_IconDel(true, this);
        }
    }

    void SkillIconRelease()
    {
        if(m_IconDel != null)
        {
            m_IconDel(false, null);
        }
    }
}
