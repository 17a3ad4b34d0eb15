/*
 * Shows detail for the selected or not-yet-summoned unit: a rotatable 3D model, the name with
 * level and upgrade marker, a job icon, evolution stars, and skill icons that show a description
 * while pressed. On first use initPopUp wires the handlers and fills everything; later openings
 * only refresh the piece count text. The model and skill textures load asynchronously through
 * AssetManager, their callbacks create the model and sprites, and the recorded asset names are
 * what Release gives back. Dragging over m_TouchArea turns the model around its vertical axis on
 * each input frame while pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitPopup : PopupControl
{
    public TextMesh m_UnitName;
    public tk2dSprite m_UnitPlusNum;

    public tk2dSprite m_UnitNameBack;
    public tk2dSprite m_UnitType;

    GameObject m_UnitObj;
    string m_UnitAssetName = null;
    public Transform m_UnitModelTr;
    public tk2dUIItem m_TouchArea;
    float rotateSpeed = 30;
    Vector2 touchMovePos;
    int m_nUnitPieceNum;
    int m_nNeedPieceNum;

    int m_nEvolNum;
    public InfoUIStarObj m_InfoUIStarObj;

    StageData[] m_DropStage;
    public GameObject m_Navigation_Prefab;
    public List<Navigation_Obj> m_aList;
    readonly float START_Y = 0;
    readonly float TERM_Y = -60f;

    UnitTableData m_UnitTableData;
    
    public tk2dUIItem[] m_aSkillIcon;
    public tk2dUIItem[] m_aSkillInfoIcon;
    public tk2dSpriteFromTexture[] m_aSkillTexture;
    List<string> m_SkillAssetName = new List<string>();
    public tk2dSlicedSprite m_SkillTitle;
    public GameObject m_SkillTitleArrow;
    public TextMesh m_SkillTitleName;
    public TextLabel m_SkillTitleSub;

    public tk2dUIItem m_Btn_Out;

    #region SkillPopup
    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);

        // m_bInit keeps handlers from being added again on reopening; the else branch relies on
        // m_UnitTableData and m_nNeedPieceNum from an earlier set_UnitInfo.
        if (!m_bInit)
        {
            // 팝업 콜백 등록
            this.m_TouchArea.OnDown += this.touch_UnitDown;
            this.m_TouchArea.OnRelease += this.touch_UnitRelease;
               
            for (int i = 0; i < m_aSkillIcon.Length; i++)
            {
                this.m_aSkillIcon[i].OnDownUIItem += this.touch_SkillDown;
                this.m_aSkillIcon[i].OnRelease += this.touch_SkillRelease;

                this.m_aSkillInfoIcon[i].OnClickUIItem += this.Touch_SkillInfo;
            }

            this.m_Btn_Out.OnClick += this.OutEvent;            

            m_bInit = true;
            set_UnitInfo();
        }
        else
        {
            m_nUnitPieceNum = UserMain.instance.get_UnitPiece(m_UnitTableData.tableID);
            TextData.commonStringBuilder.Length = 0;
            // Formats owned pieces against pieces needed and puts that after the unit name, where
            // set_UnitInfo shows the level instead.
            TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[35], m_nUnitPieceNum, m_nNeedPieceNum);
            string temp = TextData.commonStringBuilder.ToString();

            TextData.commonStringBuilder.Length = 0;
            TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[0], m_UnitTableData.name, temp);

            m_UnitName.text = TextData.commonStringBuilder.ToString();
        }
    }

    public override void Release()
    {
        base.Release();

        release_UnitAsset();
        release_SkillAsset();       

        m_InfoUIStarObj.Release();
    }

    void set_UnitInfo()
    {
        // Navigation objects from a previous display are destroyed before the early return, so the
        // list ends empty either way.
        for (int i = 0; i < m_aList.Count; i++)
        {
            Destroy(m_aList[i].gameObject);
        }
        m_aList.Clear();

        int upgradeNum = 0;
        int nLevel = 0;
        int nUpNum = 0;

        // With neither a summoned unit nor an unsummoned id there is nothing to show, and no model
        // or text is changed.
        if (GameData.SelectedUnit == null && GameData.SelectedUnsummonedUnit == 0)
        {
            return;
        }

        if (GameData.SelectedUnit != null)
        {
            m_UnitTableData = GameData.SelectedUnit.unitTableData;
            m_nUnitPieceNum = GameData.SelectedUnit.piece;
            // Pieces needed are those of the next evolution step; at
            // DefineClass.MAX_UNIT_EVOLUTION_NUM none are needed and the value is 0.
            m_nNeedPieceNum = GameData.SelectedUnit.evolutionNum < DefineClass.MAX_UNIT_EVOLUTION_NUM ?
                TableDataManager.instance.get_UnitEvolutionTableData(GameData.SelectedUnit.evolutionNum + 1).needPieceNum : 0;
            // An evolution number of 0 is shown as 3 stars.
            m_nEvolNum = GameData.SelectedUnit.evolutionNum == 0 ? 3 : GameData.SelectedUnit.evolutionNum;
            nLevel = GameData.SelectedUnit.level;
            nUpNum = GameData.SelectedUnit.upgradeNum;
        }
        else if (GameData.SelectedUnsummonedUnit != 0)
        {
            // An unsummoned unit shows level 0, no upgrade, 0 pieces and the cost of evolution
            // step 1.
            m_UnitTableData = TableDataManager.instance.get_UnitTable(GameData.SelectedUnsummonedUnit);
            m_nUnitPieceNum = 0;
            m_nNeedPieceNum = TableDataManager.instance.get_UnitEvolutionTableData(1).needPieceNum;
            m_nEvolNum = 1;
        }

        // The previous model must be released before m_UnitAssetName is overwritten, because
        // release_UnitAsset uses that name.
        release_UnitAsset();
        m_UnitAssetName = m_UnitTableData.assetID.ToString();
        load_UnitAsset();
        load_SkillAsset();

        if (m_InfoUIStarObj != null) m_InfoUIStarObj.set_Start(m_nEvolNum);

        m_UnitName.text = string.Format(TextData.StatInfoText[0], string.Format(TextData.StatInfoText[16], nLevel), m_UnitTableData.name);

        // Upgrade 3, 5, 7 or 10 shows a +1 marker and 8 or 11 a +2; any other value hides it.
        switch (nUpNum)
        {
            case 3: 
            case 5: 
            case 7:
            case 10:upgradeNum = 1;
                break;

            case 8:
            case 11:upgradeNum = 2;
                break;

            default:
                break;
        }
        m_UnitPlusNum.gameObject.SetActive(upgradeNum > 0);

        if (upgradeNum > 0)
        {
            m_UnitPlusNum.SetSprite(TextData.getSpriteName(TextData.PlusNum, upgradeNum));
            m_UnitName.transform.localPosition = new Vector3(+5, 1, -2);
            // Places the marker after the name with an integer width estimate: 13 characters at
            // font size 20 give (10 * 20) / 2 + 7 = 107.
            m_UnitPlusNum.transform.localPosition = new Vector3((m_UnitName.text.Length - 3) * m_UnitName.fontSize / 2 + 7, -3, +1);
        }

        TextData.commonStringBuilder.Length = 0;
        TextData.commonStringBuilder.AppendFormat(TextData.JobTypeIcon, (int)m_UnitTableData.attackType);
        m_UnitType.SetSprite(TextData.commonStringBuilder.ToString());

        // Upgrade tiers 1, 2-3, 4-5, 6-8 and 9-11 each tint the name back; 0, 12 and any other
        // value leave its color unchanged.
        switch (nUpNum)
        {
            case 1:
                m_UnitNameBack.color = new Color(0.74509805f, .7921569f, 1);
                break;
            case 2:
            case 3:
                m_UnitNameBack.color = new Color(0.13333334f, 0.6313726f, 0);
                break;
            case 4:
            case 5:
                m_UnitNameBack.color = new Color(0.06666667f, 0.76862746f, 1);                
                break;
            case 6:
            case 7:
            case 8:
                m_UnitNameBack.color = new Color(0.6509804f, 0.2784314f, 1);
                break;
            case 9:
            case 10:
            case 11:
                m_UnitNameBack.color = new Color(1, 0.87058824f, 0);
                break;
            case 12:
                break;
            default:
                break;
        }
        // Skill info buttons start hidden each time a unit is set.
        for(int i=0; i<m_aSkillInfoIcon.Length; i++)
        {
            m_aSkillInfoIcon[i].gameObject.SetActive(false);
        }
    }

    Vector3 get_NaviPos(int _idx)
    {
        // Each index moves down by 60, so index 2 gives y = -120, at z -10.
        float yPos = START_Y + (TERM_Y * _idx);        

        return new Vector3(0, yPos, -10);
    }

    void OutEvent()
    {
        SoundManager.instance.playFxSound(SoundIndex.menu_button_1);
        sendPopResult(PopResult.OK, null);
    }
    #endregion SkillPopup

    #region 유닛 에셋로딩 및 제거
    void load_UnitAsset()
    {
		AssetManager.instance.LoadUnit(m_UnitAssetName, unitLoadComDel);
    }

    void release_UnitAsset()
    {
        if (m_UnitAssetName != null)
        {
            Destroy(m_UnitObj);

            AssetManager.instance.ReleaseAsset(m_UnitAssetName);
        }
    }

    void unitLoadComDel(string _name)
    {
        // Runs when the unit asset finishes loading; the model is built under m_UnitModelTr, the
        // transform that the drag rotates.
        m_UnitObj = UnitManager.instance.make_GUIUnit(_name, Vector3.zero, DefineClass.Rotate180.eulerAngles, m_UnitModelTr, TextData.GUILayer, false);
    }

    void touch_UnitDown()
    {
        touchMovePos = m_TouchArea.Touch.position;
        // Subscribes the per-frame drag for the length of the press; touch_UnitRelease removes it.
        tk2dUIManager.Instance.OnInputUpdate += touch_UnitUpdate;
    }

    void touch_UnitRelease()
    {
        tk2dUIManager.Instance.OnInputUpdate -= touch_UnitUpdate;
    }

    void touch_UnitUpdate()
    {
	    if(m_UnitModelTr != null)
        {
            // Turns horizontal movement since the last frame into a turn around the y axis: moving
            // from x 100 to 90 with deltaTime 0.02 turns 10 * 0.02 * 30 = 6 degrees.
            touchMovePos -= m_TouchArea.Touch.position;
            touchMovePos.y = touchMovePos.x * Time.deltaTime * rotateSpeed;
            touchMovePos.x = 0;

            m_UnitModelTr.Rotate(touchMovePos);

            // Storing the current position makes the next frame measure only new movement.
            touchMovePos = m_TouchArea.Touch.position;
        }
    }
    #endregion

    #region 스킬 에셋로딩 및 제거
    void load_SkillAsset()
    {
        for (int i = 0; i < m_UnitTableData.maxSkillNum; i++)
        {
            // Zero skill ids are empty slots; every other slot requests its texture, which arrives
            // in skillLoadComDel.
            if (m_UnitTableData.aSkill[i] != 0)
            {
                AssetManager.instance.LoadSkillTex(m_UnitTableData.aSkill[i], skillLoadComDel);
            }
        }
    }

    void release_SkillAsset()
    {
        for (int i = 0; i < m_SkillAssetName.Count; i++)
        {
            AssetManager.instance.ReleaseAsset(m_SkillAssetName[i]);
        }
    }

    void skillLoadComDel(string _name)
    {
        for (int i = 0; i < m_UnitTableData.maxSkillNum; i++)
        {
            string assetName = TextData.TextureAssetPath(MoneyType.SkTex, m_UnitTableData.aSkill[i]);

            // Matches the loaded name to the slot whose texture path it is; the first matching
            // slot takes it.
            if (assetName.Equals(_name))
            {
                m_aSkillTexture[i].Create(tk2dSpriteCollectionSize.ForTk2dCamera(), AssetManager.instance.getAssetTexture(_name), tk2dBaseSprite.Anchor.MiddleCenter, transform);
                // Only names that actually loaded are recorded, and release_SkillAsset releases
                // exactly those.
                m_SkillAssetName.Add(_name);
                break;
            }
        }
    }

    void Touch_SkillInfo(tk2dUIItem _itemObj)
    {
        for (int i = 0; i < m_aSkillInfoIcon.Length; i++)
        {
            if (_itemObj == m_aSkillInfoIcon[i])
            {
                // The selected skill id is set in GameData before the info window is opened.
                GameData.SelectedSkillIDX = m_UnitTableData.aSkill[i];
                UIManager.instance.addUIMenu(UI_InfoType.Skill_InfoWindow);
                break;
            }
        }        
    }

    void touch_SkillDown(tk2dUIItem _skill)
    {
        int index = 0;
        for (int i = 0; i < m_aSkillIcon.Length; i++)
        {
            if (_skill == m_aSkillIcon[i]) 
            {
                // If no icon matches, index stays 0 and the first skill is described.
                index = i;
            }
        }

        SkillTableData temp = TableDataManager.instance.get_SkillTableData(m_UnitTableData.aSkill[index]);

        m_SkillTitle.gameObject.SetActive(true);

        m_SkillTitleName.text = temp.skillName;
        // Describes the skill at its maximum level.
        m_SkillTitleSub.text = temp.get_InfoText(temp.maxSkillLv, index);
        // The box height follows the wrapped text, so text 100 high gives a 560 by 180 box; the
        // arrow moves 100 per icon, from -220 for icon 0 to -20 for icon 2.
        m_SkillTitle.dimensions = new Vector2(560, m_SkillTitleSub.GetHeightSize() + 80);
        m_SkillTitleArrow.transform.localPosition = new Vector3(-220 + (100 * index), -9, 0);
        m_SkillTitleName.transform.localPosition = new Vector3(-255, m_SkillTitleSub.GetHeightSize() + 45, -1);
        m_SkillTitleSub.transform.localPosition = new Vector3(-255, m_SkillTitleSub.GetHeightSize() + 15, -1);
    }

    void touch_SkillRelease()
    {
        // Hiding on release makes the description show only while the icon is held.
        m_SkillTitle.gameObject.SetActive(false);
    }
    #endregion 스킬 에셋로딩 및 제거
}
