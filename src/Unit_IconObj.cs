/*
 * Draws one unit portrait tile: the portrait sprite, a grade border, level text, mask overlays and
 * evolution particle effects. Each set_UnitData overload stores m_AssetID and ends with
 * set_LoadImg, whose load callback sets the portrait sprite named after that ID. Taps are told
 * apart from drags by the vertical pointer travel between press and release. A tap stores the unit
 * in GameData.SelectedUnit and invokes whichever click delegate was supplied. Release returns the
 * loaded sprite collection asset.
 */
using UnityEngine;

// This script can only be used in Tk2dPrefabObject! // 이 스크립트는 Tk2dPrefabObject에서만 사용됩니다!
public class Unit_IconObj : MonoBehaviour
{
    public UnitData m_Data;

    // UnityEditor Setting
    int m_TableID;
    /// <summary>
    /// Portrait sprite key: the asset ID divided by 10 with integer division, so 12345 becomes
    /// 1234; its string form names the sprite set on m_UnitIcon.
    /// </summary>
    int m_AssetID;
    public tk2dSprite m_UnitIcon;
    public tk2dSprite m_Border;
    public tk2dTextMesh m_Level;
    public GameObject m_Mask;
    public GameObject m_Mask2;
    GameObject m_StarEffect;
    GameObject m_GlowEffect;
    GameObject m_EvolEffect;
    public TextLabel m_UnitName;
    public int m_GradeCompare;
    public tk2dUIItem m_UnitIconObj;
    /// <summary>
    /// Only the set_UnitData overloads that take a delegate assign these two fields, and set_Lock
    /// clears both, so a locked tile ignores taps.
    /// </summary>
    UnitIcon_ClickDel m_UnitDel;
    PartyIcon_ClickDel m_PartyDel;
    public GuildTeamTypeIcon m_GuildTeamTypeIcon;
    public tk2dSprite m_KillIcon;
    string m_sAssetTexName = null;
    public tk2dSprite m_upDownArrow;
    public tk2dSprite m_atkTypeIcon;

    public int tableID
    {
        get { return m_TableID; }
        set { m_TableID = value; }
    }

    int m_nLevel;
    /// <summary>
    /// Holds only the value last passed to set_Level; the set_UnitData overloads write the level
    /// text but not this field.
    /// </summary>
    public int levelNum
    {
        get { return m_nLevel; }
    }

    // UnityEditor Setting 끝

    public bool m_bIsSelect = false;

    void Start()
	{
        m_UnitIconObj.OnDown += Touch_Down;
        m_UnitIconObj.OnRelease += Touch_Release;
    }
	
    public void Release()
    {
        if (!string.IsNullOrEmpty(m_sAssetTexName))
        {
            AssetManager.instance.ReleaseAsset(m_sAssetTexName);
        }
        m_sAssetTexName = null;
    }

    public void Refresh(UnitData _data)
    {
        set_Effect();   
    }

    /// <summary>
    /// Fills the tile from a raw index only: the border is left as it is, the level is hidden, the
    /// m_Mask2 overlay is shown, and the portrait is keyed by index / 10.
    /// </summary>
    public void set_UnitData(int _index)
    {
        m_AssetID = _index / 10;
        set_CheckSelect(false);
        m_Level.gameObject.SetActive(false);
        m_Mask2.SetActive(true);
        set_LoadImg();
    }

    public void set_UnitData(UnitData _data)
    {
        m_Data = _data;
        m_TableID = _data.unitTableID;
        m_AssetID = _data.assetID / 10;
        set_CheckSelect(false);

        // An upgradeNum of zero falls back to a fixed border sprite and the m_Mask2 overlay, with
        // no level shown.
        if (m_Data.upgradeNum != 0)
        {
            string n = TextData.getSpriteName(TextData.Hero_thumbnail, m_Data.upgradeNum);
            m_Border.SetSprite(n);

            m_Level.gameObject.SetActive(true);
            m_Level.text = m_Data.level.ToString();
            m_Mask2.SetActive(false);
        }
        else
        {
            m_Border.SetSprite(TextData.getSpriteName(TextData.Hero_thumbnail, 13));
            m_Level.gameObject.SetActive(false);
            m_Mask2.SetActive(true);
        }

        set_Effect();

        set_LoadImg();
    }

    /// <summary>
    /// Reuses the full setup, then hides the level and removes the glow and line effects, leaving
    /// the star effect in place.
    /// </summary>
    public void set_GetPopUpUnit(UnitData _data)
    {
        set_UnitData(_data);
        m_Level.gameObject.SetActive(false);
        if (m_GlowEffect != null)
        {
            GameObject.Destroy(m_GlowEffect);
            m_GlowEffect = null;
        }
        if (m_EvolEffect != null)
        {
            GameObject.Destroy(m_EvolEffect);
            m_EvolEffect = null;
        }
    }
	
    public void set_GuildBattleUnitData(UnitData _data, bool _bDie)
    {
        set_UnitData(_data);

        if (_bDie == true)
        {
            m_Mask2.SetActive(true);
            m_KillIcon.gameObject.SetActive(true);
        }
    }

    public void set_UnitData(UnitTableData _data)
    {
        set_UnitData(_data, 13);
    }

    /// <summary>
    /// Table-only setup: there is no runtime unit, so the level stays hidden, the mask is shown and
    /// any earlier star effect is removed; the one-argument overload passes 13 as the border grade.
    /// </summary>
    public void set_UnitData(UnitTableData _data, int nUpgrade)
    {
        m_TableID = _data.tableID;
        m_AssetID = _data.assetID / 10;
        set_CheckSelect(false);
        m_Border.SetSprite(TextData.getSpriteName(TextData.Hero_thumbnail, nUpgrade));
        if (m_StarEffect != null)
        {
            GameObject.Destroy(m_StarEffect);
            m_StarEffect = null;
        }

        m_Level.gameObject.SetActive(false);
        m_Mask2.SetActive(true);
        set_LoadImg();
    }

    public void set_UnitData(UnitData _data, UnitIcon_ClickDel _del)
    {
        m_UnitDel = _del;
        m_AssetID = _data.assetID / 10;
        // 유닛 아이템 갱신
        set_UnitData(_data);
    }

    public void set_UnitData(UnitData _data, PartyIcon_ClickDel _del)
    {
        m_PartyDel = _del;
        m_AssetID = _data.assetID / 10;
        // 유닛 아이템 갱신
        set_UnitData(_data);
    }

    /// <summary>
    /// Looks the unit up twice in the unit table, once for the asset ID and once for the displayed
    /// name, and records the grade in m_GradeCompare.
    /// </summary>
    public void set_UnitData(int _tableID, int _Upgrade)
    {
        m_TableID = _tableID;
        m_AssetID = TableDataManager.instance.get_UnitTable(_tableID).assetID / 10;
        m_GradeCompare = _Upgrade;
        m_Border.SetSprite(TextData.getSpriteName(TextData.Hero_thumbnail, _Upgrade));

        m_UnitName.gameObject.SetActive(true);
        m_UnitName.text = TableDataManager.instance.get_UnitTable(m_TableID).name;
        m_Level.gameObject.SetActive(false);
        if (m_StarEffect != null)
        {
            GameObject.Destroy(m_StarEffect);
            m_StarEffect = null;
        }

        set_LoadImg();
    }

    public void set_CheckGuildBattleSelect(bool _chk, bool bFirst)
    {
        m_Mask2.SetActive(_chk);
        m_bIsSelect = _chk;
        m_GuildTeamTypeIcon.set_CheckGuildBattleSelect(_chk, bFirst);
    }

    public void set_CheckSelect(bool _chk)
    {
        m_Mask.SetActive(_chk);
        m_bIsSelect = _chk;
    }

    public void set_Lock(bool _bLock)
    {
        m_Mask2.SetActive(_bLock);
        m_UnitDel = null;
        m_PartyDel = null;
    }

    public void set_Level(int _lv)
    {
        m_Level.text = _lv.ToString();
        m_nLevel = _lv;
    }

    public void hide_Level(bool _isHide)
    {
        m_Level.gameObject.SetActive(!_isHide);
    }

    /// <summary>
    /// Does nothing without unit data or when evolutionNum is not above zero. Effect names carry
    /// the evolution number, so evolutionNum 4 loads UI_StarCard_4 and UI_Ch_Line_4.
    /// </summary>
    void set_Effect()
    {
        if (m_Data == null)
            return;

        if (m_Data.evolutionNum > 0)
        {
			string strStarEffect = "UI_StarCard_" + m_Data.evolutionNum;
			// The star effect is destroyed and recreated on every call so it matches the current
			// evolution number.
			if (m_StarEffect != null)
            {
                GameObject.Destroy(m_StarEffect);
                m_StarEffect = null;
            }
            m_StarEffect = EffectManager.instance.addUIOneShotEffect(strStarEffect, this.transform, new Vector3(0.0f, -40f, -6f));

            // Glow needs evolution 3 or more and low mode off. It is created only when absent, so
            // repeated calls keep a single glow, and it is sized from the x part of its world
            // scale.
            if (m_Data.evolutionNum >= 3 && !Main.instance.isLowModeOption)
            {
                if (m_GlowEffect == null)
                {
                    m_GlowEffect = EffectManager.instance.addUIOneShotEffect("UI_glow_00", this.transform, new Vector3(0.0f, 0.0f, -4f));
                    ParticleSize glowSize = m_GlowEffect.GetComponent<ParticleSize>();
                    glowSize.SetSize(m_GlowEffect.transform.lossyScale.x);
                }
            }
            else
            {
                if (m_GlowEffect != null)
                {
                    GameObject.Destroy(m_GlowEffect);
                    m_GlowEffect = null;
                }
            }

			// The line effect needs evolution 4 or more and low mode off, and it is rebuilt on
			// each call because its name depends on the evolution number.
			if (m_Data.evolutionNum >= 4 && !Main.instance.isLowModeOption)
            {
				string strEvolEffect = "UI_Ch_Line_" + m_Data.evolutionNum;
                if (m_EvolEffect != null)
                {
                    GameObject.Destroy(m_EvolEffect);
                    m_EvolEffect = null;
                }
                m_EvolEffect = EffectManager.instance.addUIOneShotEffect(strEvolEffect, this.transform, new Vector3(0.0f, 0.0f, -5f));
				ParticleSize evolSize = m_EvolEffect.GetComponent<ParticleSize>();
				evolSize.SetSize(m_EvolEffect.transform.lossyScale.x);
			}
			else
			{
				if (m_EvolEffect != null)
				{
					GameObject.Destroy(m_EvolEffect);
					m_EvolEffect = null;
				}
			}
        }
    }

    public void hide_Effect()
    {
        if (m_StarEffect != null)
        {
            GameObject.Destroy(m_StarEffect);
        }

        if (m_EvolEffect != null)
        {
            GameObject.Destroy(m_EvolEffect);
        }

        if (m_GlowEffect != null)
        {
            GameObject.Destroy(m_GlowEffect);
        }
    }

    /// <summary>
    /// Skips loading when no portrait sprite is assigned. The callback reads m_AssetID when it
    /// runs, so a later set_UnitData call before the load finishes changes which sprite is shown.
    /// </summary>
    void set_LoadImg()
    {
        if (m_UnitIcon != null)
        {
            m_sAssetTexName = AssetManager.instance.LoadSpriteCollection(MoneyType.Mon, unitTextureCompDel);
        }
    }

    private void unitTextureCompDel(string _name)
    {        
        AssetManager.instance.setAssetSprite(_name, m_UnitIcon, m_AssetID.ToString());
    }

    #region TOUCH
    Vector3 touchStartPos;
    /// <summary>
    /// True from the press until the pointer moves 20 or more pixels vertically; a release only
    /// counts as a tap while it is still true.
    /// </summary>
    bool bTouch = false;

    void Touch_Down()
    {
        bTouch = true;
        touchStartPos = Input.mousePosition;
        tk2dUIManager.Instance.OnInputUpdate += Touch_Move;
    }

    private void Touch_Move()
    {
        if (bTouch == true)
        {
            float yLen = Mathf.Abs(touchStartPos.y - Input.mousePosition.y);
            if (yLen >= 20.0f)
            {
                bTouch = false;
            }
        }
    }

    void Touch_Release()
    {
        tk2dUIManager.Instance.OnInputUpdate -= Touch_Move;
        if (bTouch == true)
        {
            // Both delegates fire on one tap if both were set, and each first stores this tile's
            // unit as the selected unit.
            if (m_UnitDel != null)
            {
                GameData.SelectedUnit = m_Data;
                m_UnitDel(this);
            }
            if (m_PartyDel != null)
            {
                GameData.SelectedUnit = m_Data;
                m_PartyDel();
            }
        }
    }
    #endregion

    public void setUpDownArrow(bool bShow, bool isUp)
    {
        m_upDownArrow.gameObject.SetActive(bShow);
        if (bShow == true)
        {
            // Up uses sprite 22 with no rotation and down uses sprite 21 with the reversed
            // rotation; the sign of the bobbing frequency flips with the direction.
            m_upDownArrow.SetSprite(TextData.getSpriteName(TextData.CommonIcon, isUp ? 22 : 21));
            m_upDownArrow.transform.localRotation = isUp ? Quaternion.identity : DefineClass.RotateReverse;
            m_upDownArrow.gameObject.GetComponent<MoveYSin>().Frequency = isUp ? -5 : 5;            
        }
    }

    public void setAtkType(bool bShow, TimeDungeonType _type)
    {
        // The attack type icon shows only for the Arena and Wizard dungeon types, and never without
        // unit data.
        if ((bShow == true) && (_type != TimeDungeonType.Arena && _type != TimeDungeonType.Wizard))
            bShow = false;
        if (m_Data == null)
            bShow = false;
        m_atkTypeIcon.gameObject.SetActive(bShow);
        if (bShow == true)
        {
            // A heroType of 0 picks icon 121, and any other value picks icon 122.
            m_atkTypeIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, m_Data.unitTableData.heroType == 0 ? 121 : 122));
        }
    }
}
