/*
 * Shows one reward or inventory icon. set_IconData resolves the table ID and grade for a
 * MoneyType, picks the frame and background sprites, reads how many the user holds from UserMain,
 * and then calls set_LoadImg. set_LoadImg either loads a sprite collection through AssetManager,
 * whose callback textureCompDel fills m_Icon, or shows a fixed sprite on itemIconSprite. Release
 * returns the loaded asset and blocks a late callback. The touch handlers attached in Start show
 * an item info popup while pressed and fire the click delegate on release; once a minus delegate
 * is set, they also repeat the click while held. Further members drive the reinforce count panel,
 * the gacha name label and grade-based effects.
 */
using System.Text;
using UnityEngine;

public class Item_IconObj : MonoBehaviour {
    ///<see cref="ItemIconData"/>
    private ItemIconData m_ItemData;
    private MoneyType m_IconType;
    /// <summary>
    /// For MoneyType.Mon this holds the unit row's assetID / 10 rather than the ID passed in; for
    /// other types it is the passed ID. It is used for counts, names and as the sprite name inside
    /// the loaded collection.
    /// </summary>
    private int m_nTableID;
    /// <summary>
    /// Set only for PmtMtr, UpMtr, Equip and EtcIt, and only when their table row exists. Other
    /// cases keep the previous value, which GlowEffectOn and set_FrameEffect still read.
    /// </summary>
    private int m_nGrade;
    /// <summary>
    /// Count the user holds; 0 hides the m_Have label.
    /// </summary>
    private long m_nHave;
    private bool m_bIsUnit;
    /// <summary>
    /// Fired on release while the touch is still live, and repeatedly while held once a minus
    /// delegate is set.
    /// </summary>
    private ItemIcon_ClickDel m_ClickDel;

    private ItemIcon_ClickDel m_TouchDownDel;
    private ItemIcon_ClickDel m_TouchReleaseDel;

    public tk2dSprite m_Icon;
    public tk2dSlicedSprite m_Border;
    public tk2dSlicedSprite m_BorderBack;
    public tk2dSprite m_BossMark;
    public tk2dSprite itemIconSprite;
    public GameObject m_UnitPieceIcon;  //몬스터 조각용
    public GameObject m_EquipPieceIcon; //장비 조각용
    public tk2dTextMesh m_Have;
    public TextLabel m_ItemName;
    public tk2dUIItem m_Collider;

    public TextLabel m_GachaName;
    public tk2dSlicedSprite m_GachaNameBack;
    public GameObject m_GachaNameObj;

    /// <summary>
    /// Name returned by LoadSpriteCollection. Release hands it back to AssetManager and nulls it,
    /// so a second Release frees nothing.
    /// </summary>
    string m_sIconAssetName;
    /// <summary>
    /// Set by Release and cleared by set_LoadImg. textureCompDel checks it, so a load that
    /// completes after Release leaves m_Icon untouched.
    /// </summary>
    bool m_bReleaseAsset = false;

    /// <summary>
    /// Kept so that GlowEffectOn creates the glow once and repeated calls at grade 3 or more don't
    /// stack glows.
    /// </summary>
    GameObject m_GlowEffect;

    #region Property
    /// <summary> 참조 함수 </summary>
    public MoneyType type { get { return m_IconType; } }
    /// <summary> 참조 함수 </summary>
    public int tableID { get { return m_nTableID; } }
    /// <summary> 참조 함수 </summary>
    public int grade { get { return m_nGrade; } }
    /// <summary> 참조 함수 </summary>
    public long have { get { return m_nHave; } }
    public bool isUnit { get { return m_bIsUnit; } }
    /// <summary> 참조 함수 </summary>
    public int evolNum { get { return m_ItemData.evol; } }
    #endregion

    void Start() {
        // Touch_Down in turn hooks Touch_Move into tk2dUIManager's per-input update until
        // Touch_Release unhooks it.
        m_Collider.OnDown += Touch_Down;
        m_Collider.OnRelease += Touch_Release;
    }

    public void Release() {
        if (!string.IsNullOrEmpty(m_sIconAssetName)) {
            AssetManager.instance.ReleaseAsset(m_sIconAssetName);
            m_sIconAssetName = null;
        }
        // Blocks textureCompDel until the next set_LoadImg, even when no asset name was held.
        m_bReleaseAsset = true;
    }

    public void set_BossIcon(bool _bActive) {
        m_BossMark.gameObject.SetActive(_bActive);
    }

    #region Set_IconData
    ///<see cref="ItemIconData"/>
    public void set_IconData(ItemIconData _data) {
        set_IconData(_data, null, false);
    }
    ///<see cref="ItemIconData"/>
    public void set_IconData(ItemIconData _data, ItemIcon_ClickDel _del) {
        set_IconData(_data, _del, false);
    }
    ///<see cref="ItemIconData"/>
    public void set_IconData(ItemIconData _data, ItemIcon_ClickDel _del, bool _isUnit) {
        m_ItemData = _data;
        // Assigned before the type overload runs, because its Mon branch reads m_bIsUnit to choose
        // between the enemy frame and the unit frame.
        m_bIsUnit = _isUnit;
        // This runs before the counts are read, so its count <= m_nHave check uses the m_nHave
        // left from the previous setup (0 on a new icon). The type overload later sets the count
        // label's visibility again.
        set_SelectCount(_data.count);
        set_IconData(_data.type, _data.tableID, _del);
    }

    public void set_IconData(MoneyType _type, int _tableID) {
        set_IconData(_type, _tableID, null);
    }

    public void set_IconData(MoneyType _type, int _tableID, ItemIcon_ClickDel _del) {
        m_IconType = _type;
        MonGroupType monTableType = MonGroupType.Normal;
        int nGroup = 0;
        if (m_IconType == MoneyType.Mon) {
            // Example: a unit row with assetID 10230 gives m_nTableID 1023. A _tableID of 300
            // gives group 300 >> 7 = 2, which is cast to MonGroupType for the boss-mark check
            // below.
            m_nTableID = TableDataManager.instance.get_UnitTable(_tableID).assetID / 10;
            nGroup = _tableID >> 7;
            monTableType = (MonGroupType)nGroup;
        } else {
            m_nTableID = _tableID;
        }

        m_ClickDel = _del;

        // Only the row matching m_IconType is fetched; the others stay null, and the frame switch
        // below relies on that.
        UpgradeUnitMatTableData matData = null;
        EquipmentMatTableData upMtrData = null;
        EquipmentTableData equipData = null;
        if (m_IconType == MoneyType.PmtMtr) {
            matData = TableDataManager.instance.get_UpgradeUnitMatTableData(m_nTableID);
            if (matData != null) {
                m_nGrade = matData.matGrade;
            }
        } else if (m_IconType == MoneyType.UpMtr) {
            upMtrData = TableDataManager.instance.get_EquipmentMatTableData(m_nTableID);
            if (upMtrData != null) {
                m_nGrade = upMtrData.gradeNum;
            }
        } else if (m_IconType == MoneyType.Equip) {
            equipData = TableDataManager.instance.get_EquipmentTableData(m_nTableID);
            if (equipData != null) {
                m_nGrade = (int)equipData.grade;
            }
        }
        else if (m_IconType == MoneyType.EtcIt)
        {
            EtcItemTableData etcItem = TableDataManager.instance.get_EtcItemTableData(m_nTableID);
            if (etcItem != null)
            {
                m_nGrade = etcItem.grade;
            }
        }

        // Boss mark and both piece markers are cleared first so that markers from a previous setup
        // don't linger; the switch then re-enables the one that applies.
        m_BossMark.gameObject.SetActive(false);
        m_UnitPieceIcon.SetActive(false);
        m_EquipPieceIcon.SetActive(false);

        switch (m_IconType) {
            case MoneyType.Mon:
                // Without the unit flag, a Mon icon uses the enemy frame and gets the boss mark
                // for WorldBoss or StgBoss groups. With the flag, it uses the item frame at
                // grade_T.War.
                if (!m_bIsUnit) {
                    m_Border.SetSprite(TextData.Hero_thumbnail_Enemy);
                    m_BorderBack.SetSprite(TextData.Hero_thumbnail_EnemyBack);
                    if (monTableType == MonGroupType.WorldBoss || monTableType == MonGroupType.StgBoss) {
                        m_BossMark.gameObject.SetActive(true);
                    }
                } else {
                    m_Border.SetSprite(TextData.getSpriteName(TextData.Item, (int)grade_T.War));
                    m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack, (int)grade_T.War));
                }
                break;
            case MoneyType.SoStn:
                m_Border.SetSprite(TextData.getSpriteName(TextData.Item_Piece, (int)grade_T.War));
                m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack, (int)grade_T.War));
                m_UnitPieceIcon.SetActive(true);
                break;
            case MoneyType.PmtMtr:
            case MoneyType.Equip:
                // matData is fetched only for PmtMtr, so Equip always uses the plain item frame. A
                // PmtMtr row with eventID 1 that is not bMake gets the piece frame and the
                // equipment piece marker.
                if (matData != null && matData.eventID == 1 && !matData.bMake) {
                    //임시 조각 UI
                    m_Border.SetSprite(TextData.getSpriteName(TextData.Item_Piece, grade)); //해당 그레이드의 조각이미지
                    m_EquipPieceIcon.SetActive(true);
                } else {
                    m_Border.SetSprite(TextData.getSpriteName(TextData.Item, grade));
                }
                m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack, grade));
                break;
            case MoneyType.UpMtr:
                // Piece materials get the piece frame of their grade plus the equipment piece
                // marker.
                if (upMtrData != null && upMtrData.isPiece) {
                    m_Border.SetSprite(TextData.getSpriteName(TextData.Item_Piece, grade));
                    m_EquipPieceIcon.SetActive(true);
                } else {
                    m_Border.SetSprite(TextData.getSpriteName(TextData.Item, grade));
                }
                m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack, grade));
                break;
            case MoneyType.EtcIt:
                m_Border.SetSprite(TextData.getSpriteName(TextData.Item, grade));
                m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack, grade));
                break;
            default:
                m_Border.SetSprite(TextData.getSpriteName(TextData.Item, (int)grade_T.War));
                m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack, (int)grade_T.War));
                break;
        }
        // Reset first so that types with no count source here, such as Mon and Equip, end with 0
        // and a hidden count label.
        m_nHave = 0;
        if (m_IconType == MoneyType.PmtMtr) {
            m_nHave = UserMain.instance.get_UpgradeUnitMatCount(m_nTableID);
            if (matData != null) {
                m_ItemName.text = matData.name;
            }
        } else if (m_IconType == MoneyType.UpMtr) {
            m_nHave = UserMain.instance.get_EquipmentMatCount(m_nTableID);
            if (upMtrData != null) {
                m_ItemName.text = upMtrData.name;
            }
        } else if (m_IconType == MoneyType.SoStn) {
            // A soul stone count comes from the owned unit's piece field. An unowned unit keeps 0,
            // while its name is still read from the unit table.
            if (UserMain.instance.get_UnitDataDic.ContainsKey(m_nTableID)) {
                m_nHave = UserMain.instance.get_UnitData(m_nTableID).piece;
            }
            m_ItemName.text = TableDataManager.instance.get_UnitTable(m_nTableID).name;
        } else if (m_IconType == MoneyType.Equip) {
            m_ItemName.text = TableDataManager.instance.get_EquipmentTableData(m_nTableID).name;
        }
        else if (m_IconType == MoneyType.EtcIt)
        {
            m_nHave = UserMain.instance.get_EtcItemCount(m_nTableID);
        }

        m_Have.text = m_nHave.ToString();
        m_Have.gameObject.SetActive(m_nHave == 0 ? false : true);
        set_LoadImg();
    }
    #endregion Set_IconData

    /// <summary>
    /// hide_HaveNum(true) hides the count, but set_HaveNum and set_IconData show it again whenever
    /// the count is nonzero.
    /// </summary>
    public void hide_HaveNum(bool _hide) {
        m_Have.gameObject.SetActive(!_hide);
    }

    public void collideOn(bool bOn)
    {
        m_Collider.enabled = bOn;
    }

    /// <summary>
    /// Overrides the displayed count without consulting UserMain; 0 hides the label.
    /// </summary>
    public void set_HaveNum(long _haveNum) {
        m_nHave = _haveNum;
        m_Have.text = m_nHave.ToString();
        m_Have.gameObject.SetActive(0 != m_nHave);
    }

    /// <summary>
    /// Clears the asset name and the release flag and hides both sprites. It then chooses between
    /// loading a collection (iconType other than None) and showing a fixed sprite on
    /// itemIconSprite.
    /// </summary>
    private void set_LoadImg() {

        m_sIconAssetName = null;
        m_bReleaseAsset = false;
        itemIconSprite.gameObject.SetActive(false);
        m_Icon.gameObject.SetActive(false);

        // Final m_Icon scale: 0.725 for Mon and SoStn, 1.3 for EtcIt and Equip, 0.8 for None, and
        // 1.25 otherwise. The scale is applied to m_Icon even when nothing loads.
        float fScale = 1.25f;
        MoneyType iconType = MoneyType.None;
        switch (m_IconType) {
            case MoneyType.Mon:
            case MoneyType.SoStn:
                fScale = 0.725f;
                iconType = m_IconType;
                break;
            case MoneyType.PmtMtr:
                iconType = m_IconType;
                break;
            case MoneyType.UpMtr:
                iconType = m_IconType;
                // Piece materials load their image from the Equip collection instead of the UpMtr
                // one.
                var matData = TableDataManager.instance.get_EquipmentMatTableData(m_nTableID);
                if (matData != null && matData.isPiece) {
                    iconType = MoneyType.Equip;
                }
                break;
            case MoneyType.EtcIt:
            case MoneyType.Equip:
                fScale = 1.3f;
                // An EtcIt whose ID, shifted right by TableKeyMask.Third, equals 4 shows a fixed
                // common icon; iconType stays None, so no collection loads.
                if (m_IconType == MoneyType.EtcIt && (m_nTableID >> (int)TableKeyMask.Third) == 4)
                {
                    m_Icon.gameObject.SetActive(false);
                    itemIconSprite.gameObject.SetActive(true);
                    itemIconSprite.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 127));
                }
                else
                {
                    iconType = m_IconType;
                }

                // A MoveScale may remain from an earlier GoBell setup; it is removed and the scale
                // reset so the sprite stays still.
                if (itemIconSprite.gameObject.GetComponent<MoveScale>() != null)
                {
					GameObject.Destroy(itemIconSprite.gameObject.GetComponent<MoveScale>());
                    itemIconSprite.transform.localScale = Vector3.one;
                }
                break;
            case MoneyType.None:
                fScale = 0.8f;
                itemIconSprite.gameObject.SetActive(true);
                m_Icon.gameObject.SetActive(false);
                itemIconSprite.SetSprite(TextData.UserPointSpriteName[(int)m_IconType]);
                itemIconSprite.transform.localScale = Vector3.one * fScale;
                break;
            default:
                itemIconSprite.gameObject.SetActive(true);
                m_Icon.gameObject.SetActive(false);
                // GoBell shows its point sprite and gets a MoveScale set to 0.9, 1.1, 0.5. The
                // component is added only if absent, so repeated setups don't stack components.
                if (m_IconType == MoneyType.GoBell) {
                    itemIconSprite.SetSprite(TextData.UserPointSpriteName[(int)m_IconType]);
                    itemIconSprite.transform.localScale = m_IconType == MoneyType.GageTk ? DefineClass.g0_7Vector : Vector3.one;
                    if (itemIconSprite.gameObject.GetComponent<MoveScale>() == null) {
                        itemIconSprite.gameObject.AddComponent<MoveScale>().set_Scale(0.9f, 1.1f, 0.5f);
                    }
                } else if ((int)m_IconType < TextData.UserPointSpriteName.Length) {
                    itemIconSprite.SetSprite(TextData.UserPointSpriteName[(int)m_IconType]);
                    itemIconSprite.transform.localScale = m_IconType == MoneyType.GageTk ? DefineClass.g0_7Vector : Vector3.one;
                } else if (m_IconType == MoneyType.Post) {
                    itemIconSprite.SetSprite(TextData.getSpriteName(TextData.CommonIcon, m_nTableID));
                } else if(m_IconType == MoneyType.RsTmTwrCnt) {
                    itemIconSprite.SetSprite(TextData.getSpriteName(TextData.CommonIcon, (int)CommonIcon.RAYCRYSTAL));
                }
                // Any MoveScale left from GoBell is removed for every other type, and the scale is
                // reset to one.
                if (m_IconType != MoneyType.GoBell && itemIconSprite.gameObject.GetComponent<MoveScale>() != null) {
                    GameObject.Destroy(itemIconSprite.gameObject.GetComponent<MoveScale>());
                    itemIconSprite.transform.localScale = Vector3.one;
                }
                break;
        }
        if (iconType != MoneyType.None) {
            // The returned name is kept for Release; m_Icon stays hidden until textureCompDel
            // runs.
            m_sIconAssetName = AssetManager.instance.LoadSpriteCollection(iconType, textureCompDel);
        }
        m_Icon.transform.localScale = Vector3.one * fScale;
    }

    /// <summary>
    /// Callback from LoadSpriteCollection with the collection name. It shows m_Icon and picks the
    /// sprite named after the table ID, e.g. "1023" for m_nTableID 1023. It does nothing if Release
    /// has run since or m_Icon has been destroyed.
    /// </summary>
    private void textureCompDel(string _name) {
        if (false == m_bReleaseAsset && null != m_Icon) {
            m_Icon.gameObject.SetActive(true);
            AssetManager.instance.setAssetSprite(_name, m_Icon, m_nTableID.ToString());
        }
    }

    public void GlowEffectOn(bool _small) {
        // Grade 3 or more adds a glow once, "UI_glow_04" when _small and "UI_glow_02" otherwise;
        // lower grades destroy any existing glow.
        if (3 <= m_nGrade) {
            if (m_GlowEffect == null) {
                m_GlowEffect = EffectManager.instance.addUIOneShotEffect(!_small ? "UI_glow_02" : "UI_glow_04", transform, new Vector3(0, 0, -5));
            }
        } else {
            Destroy(m_GlowEffect);
        }
    }

    private bool m_bTouch = false;
    /// <summary>
    /// Countdown shared by Touch_Move and Touch_MinusBtnUpdate: 0.3 s before the first repeat, then
    /// 0.1 s between repeats.
    /// </summary>
    private float m_DownTime = 0;
    /// <summary>
    /// Pointer position at touch-down, compared against the current pointer to cancel the touch on
    /// vertical drags.
    /// </summary>
    private Vector3 touchStartPos;
    /// <summary>
    /// The setter shows the item info popup on true and releases it on false, but only while no
    /// minus delegate is set. Once set_MinusBtnEvent has run, touches show no popup.
    /// </summary>
    private bool bTouch {
        get { return m_bTouch; }
        set {
            m_bTouch = value;
            if (m_MinusDel == null) {
                if (m_bTouch)
                    UIManager.instance.make_ItemInfo(new GetItemData(m_IconType, m_nTableID, 1), transform);
                else
                    UIManager.instance.release_ItemInfo();
            }
        }
    }

    public void Touch_Down() {
        bTouch = true;
        m_DownTime = 0.3f;
        touchStartPos = Input.mousePosition;
        // Added on every press and removed again in Touch_Release.
        tk2dUIManager.Instance.OnInputUpdate += Touch_Move;
        if(m_TouchDownDel != null) {
            m_TouchDownDel(this);
        }
    }

    private void Touch_Move() {

        if (bTouch) {
            if (m_ClickDel != null) {
                // Hold-repeat runs only when both a click delegate and a minus delegate are set.
                // Example: holding 0.5 s fires the click near 0.3 s, 0.4 s and 0.5 s, and release
                // then fires it once more.
                if (m_MinusDel != null) {
                    m_DownTime -= Time.deltaTime;
                    if (m_DownTime <= 0) {
                        m_DownTime = 0.1f;
                        m_ClickDel(this);
                    }
                }
            }

            // A vertical move of 20 or more pixels from the start clears bTouch. This closes the
            // popup, stops repeats and suppresses the click on release.
            float fPosY = Mathf.Abs(touchStartPos.y - Input.mousePosition.y);

            if (fPosY >= 20) {
                bTouch = false;
            }
        }
    }

    public void Touch_Release() {
        // Unhooked first so no further per-frame repeats run after release.
        tk2dUIManager.Instance.OnInputUpdate -= Touch_Move;
        if (bTouch) {
            if (m_ClickDel != null)
                m_ClickDel(this);
        }
        // Cleared even when already false, which also releases the info popup when no minus
        // delegate is set.
        bTouch = false;
        if (m_TouchReleaseDel != null) {
            m_TouchReleaseDel(this);
        }
    }

    /// <summary>
    /// These delegates fire on every press and release, whether or not the touch was cancelled by a
    /// drag.
    /// </summary>
    public void set_TouchDel(ItemIcon_ClickDel _downDel, ItemIcon_ClickDel _releaseDel) {
        m_TouchDownDel = _downDel;
        m_TouchReleaseDel = _releaseDel;
        m_Border.gameObject.collider.enabled = true;
    }
    #region Hero강화 시스템용
    public GameObject m_ForgeOption;
    public tk2dUIItem m_Btn_Minus;
    public EasyFontTextMesh m_SelectCount;
    private ItemIcon_ClickDel m_MinusDel = null;
    /// <summary>
    /// Returns the icon to its unselected state: clears the ItemIconData count, hides the forge
    /// panel, shows the count and re-reads it from UserMain. Does nothing for icons set up without
    /// ItemIconData.
    /// </summary>
    public void ReinforceMatInitialize() {
        if (m_ItemData == null)
            return;
        m_ItemData.CountReset();
        m_ForgeOption.SetActive(false);
        hide_HaveNum(false);
        update_ServerHaveNum();
    }
    /// <summary>
    /// Re-reads the held count for PmtMtr, UpMtr, SoStn and EtcIt; other types keep their value,
    /// and the label's visibility is not changed.
    /// </summary>
    public void update_ServerHaveNum() {
        switch (m_IconType) {
            case MoneyType.PmtMtr:
                m_nHave = UserMain.instance.get_UpgradeUnitMatCount(m_nTableID);
                m_Have.text = m_nHave.ToString();
                break;
            case MoneyType.UpMtr:
                m_nHave = UserMain.instance.get_EquipmentMatCount(m_nTableID);
                m_Have.text = m_nHave.ToString();
                break;
            case MoneyType.SoStn:
                m_nHave = UserMain.instance.get_UnitPiece(m_nTableID);
                m_Have.text = m_nHave.ToString();
                break;
            case MoneyType.EtcIt:
                m_nHave = UserMain.instance.get_EtcItemCount(m_nTableID);
                m_Have.text = m_nHave.ToString();
                break;
        }
    }

    public void set_MinusBtnEvent(ItemIcon_ClickDel _del) {
        // Only the first delegate is accepted and the button handlers are attached once, so later
        // calls cannot add duplicate handlers.
        if (m_MinusDel == null) {
            m_MinusDel = _del;
            m_Btn_Minus.OnDown += MinusBtnDownEvent;
            m_Btn_Minus.OnRelease += MinusBtnEvent;
        }
    }

    /// <summary>
    /// Shares m_DownTime with Touch_Move, so the minus button repeats on the same 0.3 s, then 0.1 s
    /// timing.
    /// </summary>
    private void MinusBtnDownEvent() {
        m_DownTime = 0.3f;
        tk2dUIManager.Instance.OnInputUpdate += Touch_MinusBtnUpdate;
    }
    private void MinusBtnEvent() {
        tk2dUIManager.Instance.OnInputUpdate -= Touch_MinusBtnUpdate;
        // Release always makes one more minus call, so a tap counts one call and a hold counts its
        // repeats plus one.
        m_MinusDel(this);
    }

    private void Touch_MinusBtnUpdate() {
        m_DownTime -= Time.deltaTime;
        if (m_DownTime <= 0) {
            m_DownTime = 0.1f;
            m_MinusDel(this);
        }
    }

    /// <summary>
    /// 0 hides the forge panel and shows the held count. A value from 1 up to m_nHave shows the
    /// panel, formatting the ItemIconData count against m_nHave with StatInfoText[11]. Negative
    /// values or values above m_nHave change nothing.
    /// </summary>
    public void set_SelectCount(int _cnt) {
        if (_cnt == 0) {
            m_ForgeOption.SetActive(false);
            hide_HaveNum(false);
        } else if (_cnt > 0 && _cnt <= m_nHave) {
            m_ForgeOption.SetActive(true);
            hide_HaveNum(true);
            m_SelectCount.Text = string.Format(TextData.StatInfoText[11], this.m_ItemData.count, m_nHave);
        }
    }
    #endregion

    /// <summary> 뽑기 유닛 보유 개수 표시에 사용 </summary>
    public void set_GachaName(bool _isTop) {
        m_GachaName.gameObject.SetActive(true);
        m_GachaNameBack.gameObject.SetActive(true);
        m_GachaName.textMesh.fontSize = 17;

        // The name comes from the table for the icon's type; any other type leaves it empty.
        var szTxt = new StringBuilder(256);

        switch (type) {
            case MoneyType.PmtMtr:
                szTxt.Append(TableDataManager.instance.get_UpgradeUnitMatTableData(m_nTableID).name);
                break;
            case MoneyType.UpMtr:
                szTxt.Append(TableDataManager.instance.get_EquipmentMatTableData(m_nTableID).name);
                break;
            case MoneyType.Mon:
            case MoneyType.SoStn:
                szTxt.Append(TableDataManager.instance.get_UnitTable(m_nTableID).name);
                break;
            case MoneyType.EtcIt:
                szTxt.Append(TableDataManager.instance.get_EtcItemTableData(m_nTableID).name);
                break;
        }

        var nKeyIdx = -1;
        for (int i = 0; i < TextData.GachaUIReplaceKeyword.Count; i++) {
            if (szTxt.ToString().Contains(TextData.GachaUIReplaceKeyword[i]))
                nKeyIdx = i;
        }

        var vIconMoveVt = Vector3.zero;
        var nMaxWidth = 84;

        // Position and max width are reset before the text is assigned; the text is then read back
        // from the label and split at TextSize.charNewLine.
        m_GachaName.transform.localPosition = vIconMoveVt;
        m_GachaName.maxWidth = nMaxWidth;
        m_GachaName.text = szTxt.ToString();

        string[] szSplit = m_GachaName.text.Split(new char[] { TextSize.charNewLine });
        // Two or more lines raise the background to a height of 40.
        if (2 <= szSplit.Length) {
            m_GachaNameBack.dimensions = new Vector2(m_GachaNameBack.dimensions.x, 40);
        }
        // Three or more lines keep the first two and trim the last two characters of the second
        // before OverName is added. E.g. lines "Alpha", "Bravo", "Charlie" give "Alpha", a line
        // break, "Bra" and OverName.
        if (3 <= szSplit.Length) {
            szTxt.Remove(0, szTxt.Length);
            szTxt.Append(szSplit[0]).Append(TextData.NewLine).Append(szSplit[1]);
            szTxt.Remove(szTxt.Length - 2, 2).Append(TextData.OverName);
        }

        m_GachaName.text = szTxt.ToString();
        szTxt.Remove(0, szTxt.Length);

        // Top placement anchors text and background at the lower centre, puts the text at y 4 and
        // negates the container's y. Each call with true negates it again, so two calls restore
        // the original position.
        if (_isTop) {
            m_GachaName.textMesh.anchor = TextAnchor.LowerCenter;
            m_GachaNameBack.anchor = tk2dBaseSprite.Anchor.LowerCenter;
            vIconMoveVt = m_GachaName.transform.localPosition;
            vIconMoveVt.y = 4;
            m_GachaName.transform.localPosition = vIconMoveVt;

            vIconMoveVt = m_GachaNameObj.transform.localPosition;
            vIconMoveVt.y *= -1;
            m_GachaNameObj.transform.localPosition = vIconMoveVt;
        }
    }

    /// <summary>
    /// 각 타입에 따른 아이콘의 프레임에 색상으로 효과를 주기위해 적용
    /// </summary>
    public void set_FrameEffect() {
        // Mon gets purple and SoStn blue. Materials and etc items get blue at grade 3, purple at
        // 4, yellow at 5 or 6, and nothing at other grades. Each call adds another one-shot
        // effect.
        switch (type) {
            case MoneyType.Mon:
                EffectManager.instance.addUIOneShotEffect("UI_Idle_Purple", transform, new Vector3(0, 0, 1));
                break;
            case MoneyType.SoStn:
                EffectManager.instance.addUIOneShotEffect("UI_Idle_Blue", transform, new Vector3(0, 0, 1));
                break;
            case MoneyType.PmtMtr:
            case MoneyType.UpMtr:
            case MoneyType.EtcIt:
                switch (grade) {
                    case 3:
                        EffectManager.instance.addUIOneShotEffect("UI_Idle_Blue", transform, new Vector3(0, 0, 1));
                        break;
                    case 4: // 보라
                        EffectManager.instance.addUIOneShotEffect("UI_Idle_Purple", transform, new Vector3(0, 0, 1));
                        break;
                    case 5:
                        EffectManager.instance.addUIOneShotEffect("UI_Idle_Yellow", transform, new Vector3(0, 0, 1));
                        break;
                    case 6:
                        EffectManager.instance.addUIOneShotEffect("UI_Idle_Yellow", transform, new Vector3(0, 0, 1));
                        break;
                }
                break;
        }
    }
}
