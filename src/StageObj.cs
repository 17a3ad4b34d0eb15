/*
 * Builds one stage icon on the world map from its dungeon type, stage type, star count and index,
 * and reports taps through the StageEventDel it is given. set_StageIcon switches between the boss
 * and normal sub-objects, picks sprites and star visibility, and strips the button from normal
 * stages that should not be tappable. It then reads the boss monster's group type to apply extra
 * boss styling, and spawns a StageExtraRewardObj when an unclaimed extra reward exists. Boss
 * sprites load asynchronously through AssetManager, and the returned collection name is kept in
 * m_sImgName so release_Icon can free it. Release frees that asset and releases the reward marker.
 */
using UnityEngine;

public class StageObj : MonoBehaviour 
{
    public int m_nStageIndex;

    private int m_nStarNum;
    private DungeonType m_DungeonType;

    public GameObject m_WorldBossMarkObj;
    public Transform m_StarObjTr;
	
	public StageEventDel m_StageEventDel;

	public tk2dSprite m_OutLineImg;
	public tk2dSprite[] m_StarImg;
	public tk2dSprite m_UnitIconImg;		// 보스의경우 보스 이미지, 

    public GameObject m_BossStageObj;		// 보스 스테이지 오브젝트
    public GameObject m_NormalStageObj;		// 노멀 스테이지 오브젝트
    public tk2dSprite m_NormalStageBackImg;	// 노멀 스테이지 배경 이미지

    public tk2dUIItem m_NormalStageBtn;
    public tk2dUIItem m_BossStageBtn;
    
    private string m_sImgName;
    private UnitTableData m_MonTable;
    private StageType m_StageType;

    private StageExtraRewardTable m_ExtraRewardTable;
    private StageExtraRewardObj m_ExtraRewardObj;

    public int starNum
    {
        get { return m_nStarNum; }
        set { m_nStarNum = value; }
    }

    /// <summary>
    /// Meant to run once per icon: the Destroy calls remove the normal stage's collider, tween and
    /// button, and a later call cannot bring them back.
    /// </summary>
    public void set_StageIcon(DungeonType _dungeonType, StageType _stageType, int _stageIndex, int _starNum,StageEventDel _del)
    {
        m_StageEventDel = _del;
        m_nStarNum = _starNum;
        m_DungeonType = _dungeonType;
        m_nStageIndex = _stageIndex;

        // Only Boss and Normal are matched here; any other stage type leaves both sub-objects
        // hidden.
        m_BossStageObj.SetActive(_stageType == StageType.Boss);
        m_NormalStageObj.SetActive(_stageType == StageType.Normal);
        m_StageType = _stageType;

        if (_dungeonType == DungeonType.Normal)	//일반던전
        {
            if (_stageType == StageType.Normal)
            {
                m_NormalStageBackImg.SetSprite(TextData.getSpriteName(TextData.Storymode, 
                    starNum <= 0 ? 7 : 1));	//일반 스테이지. 클리어시 : 1, 미클리어 : 7
                // A cleared normal stage loses its collider, tween and button unless it is the one
                // right after normalStageIndex. For example, with normalStageIndex 4, cleared
                // stage 5 stays tappable but cleared stage 3 does not.
                if (starNum > 0 && UserMain.instance.normalStageIndex + 1 != _stageIndex)
                {
                    Destroy(m_NormalStageObj.collider);
                    Destroy(m_NormalStageObj.GetComponent<tk2dUITweenItem>());
                    Destroy(m_NormalStageBtn);
                }
            }
            else
            {
                ((Component)m_UnitIconImg).gameObject.SetActive(false);
                // The unit icon stays hidden until the monster sprite collection finishes loading
                // and unitIconImgLoadComDel shows it; with a boss index of 0 or less nothing loads
                // and the icon stays hidden.
                int _unitIdx = TableDataManager.instance.get_StageTableData(_stageIndex).bossMonIndex;
                if (_unitIdx > 0)
                {
                    m_sImgName = AssetManager.instance.LoadSpriteCollection(MoneyType.Mon, unitIconImgLoadComDel);
                }

                // Star i is shown when starNum exceeds i, so 2 stars lights the first two of
                // three; m_StarImg needs at least three entries.
                for (int i = 0; i < 3; i++)
                {
                    (m_StarImg[i]).gameObject.SetActive(starNum > i);
                }

                // Cleared boss stages get outline sprite 3 and uncleared ones get 5.
                m_OutLineImg.SetSprite(TextData.getSpriteName(TextData.Storymode, starNum > 0 ? 3 : 5));
            }
            m_NormalStageBackImg.SetSprite(TextData.getSpriteName(TextData.Storymode, 
                starNum <= 0 ? 7 : 1));
        }
        else if (_dungeonType == DungeonType.Elite)	//엘리트 던전
        {
            if (_stageType == StageType.Normal)
            {
                // Elite normal stages are never tappable: they always get background 2 and lose
                // their collider, tween and button.
                m_NormalStageBackImg.SetSprite(TextData.getSpriteName(TextData.Storymode, 2));
                Destroy(m_NormalStageObj.collider);
                Destroy(m_NormalStageObj.GetComponent<tk2dUITweenItem>());
                Destroy(m_NormalStageBtn);
            }
            else
            {
                ((Component)m_UnitIconImg).gameObject.SetActive(false);
                int _unitIdx = TableDataManager.instance.get_StageTableData(_stageIndex).bossMonIndex;
                if (_unitIdx > 0)
                {
                    m_sImgName = AssetManager.instance.LoadSpriteCollection(MoneyType.Mon, unitIconImgLoadComDel);
                }
                m_OutLineImg.SetSprite(TextData.getSpriteName(TextData.Storymode, 4));

                for (int i = 0; i < 3; i++)
                {
                    (m_StarImg[i]).gameObject.SetActive(starNum > i);
                }
            }
        }

        // Defaults to Monster when the unit table has no row for the boss index, which falls into
        // the plain 0.9 scale branch.
        MonGroupType _groupType = MonGroupType.Monster;
        m_MonTable = TableDataManager.instance.get_UnitTable(TableDataManager.instance.get_StageTableData(m_nStageIndex).bossMonIndex);
        if (m_MonTable != null)
        {
            _groupType = m_MonTable.monGroupType;
        }

        // The WorldBoss group calls set_MiddleBoss and the RaidBoss group calls set_WorldBoss; the
        // first and last branches shrink the boss object to 0.9, while RaidBoss keeps its scale.
        if (_groupType == MonGroupType.WorldBoss)
        {
            set_MiddleBoss();
            m_BossStageObj.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        }
        else if (_groupType == MonGroupType.RaidBoss)
        {
            set_WorldBoss();
        }
        else
        {
            m_BossStageObj.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        }

        bool _bExtra = true;
        if ((_dungeonType == DungeonType.Elite && _stageType == StageType.Normal))    // 엘리트 던전 일반 스테이지는 제외
        {
            _bExtra = false;
        }

        if (_bExtra)            // 스테이지 보상             
        {
            m_ExtraRewardTable = TableDataManager.instance.get_StageExtraReward(m_nStageIndex);
            // The marker is spawned only when a reward row exists and the user has not claimed it;
            // otherwise m_ExtraRewardObj stays null, and Refresh_ExtraReward and Release skip it.
            if (m_ExtraRewardTable != null && !UserMain.instance.get_StageExtraReward(m_nStageIndex))
            {
                GameObject _extraRewardObj = Instantiate(Resources.Load("UI_RH/WorldMapUI/StageExtraReward")) as GameObject;
                m_ExtraRewardObj = _extraRewardObj.GetComponent<StageExtraRewardObj>();
                // The parent is set before set_IconPos so the local position it writes is relative
                // to this stage.
                m_ExtraRewardObj.transform.parent = this.transform;

                m_ExtraRewardObj.set_IconPos(m_nStageIndex);
            }
        }
    }

    private void set_MiddleBoss()
    {
        // Raises the outline to y 16, keeping its x and z.
        m_OutLineImg.SetSprite("Grade_4");
        m_OutLineImg.transform.localPosition = new Vector3(m_OutLineImg.transform.localPosition.x, 16f, m_OutLineImg.transform.localPosition.z);
    }

    private void set_WorldBoss()
    {
        // Frees any collection already loaded by set_StageIcon before m_sImgName is overwritten by
        // the boss icon load below.
        release_Icon();
        m_OutLineImg.transform.localPosition = 
            new Vector3(m_OutLineImg.transform.localPosition.x, m_OutLineImg.transform.localPosition.y, -0.1f);

        // Formats the Storymode pattern directly with 17 instead of going through getSpriteName.
        m_OutLineImg.SetSprite(string.Format(TextData.Storymode, 17));

        ((Component)m_UnitIconImg).gameObject.SetActive(false);
        m_sImgName = AssetManager.instance.LoadBossIconSpriteCollection(imageLoadComDel);
        ((Component)m_UnitIconImg).gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        ((Component)m_UnitIconImg).gameObject.transform.localPosition = 
            new Vector3(((Component)m_UnitIconImg).gameObject.transform.localPosition.x, 12f, -5f);

        if (m_MonTable != null)
        {
            // Specific boss asset IDs get their own icon rotation or offset; any other ID keeps
            // the position set just above.
            switch (m_MonTable.assetID)
            {
                case 6410:
                case 6450:
                case 6490:
                    ((Component)m_UnitIconImg).gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 12f));
                    ((Component)m_UnitIconImg).gameObject.transform.localPosition =
                        new Vector3(14f, 12f, ((Component)m_UnitIconImg).gameObject.transform.localPosition.z);
                    break;
                case 6420:
                case 6460:
                case 6500:
                    ((Component)m_UnitIconImg).gameObject.transform.localPosition =
                        new Vector3(0f, 24f, ((Component)m_UnitIconImg).gameObject.transform.localPosition.z);
                    break;
                case 6430:
                case 6470:
                case 6510:
                    ((Component)m_UnitIconImg).gameObject.transform.localPosition =
                        new Vector3(4.5f, 21f, ((Component)m_UnitIconImg).gameObject.transform.localPosition.z);
                    break;
                case 6440:
                case 6480:
                case 6520:
                    ((Component)m_UnitIconImg).gameObject.transform.localPosition =
                        new Vector3(13.3f, 16.87f, ((Component)m_UnitIconImg).gameObject.transform.localPosition.z);
                    break;
                default:
                    break;
            }
        }

        m_WorldBossMarkObj.SetActive(true);

        // Drops the star row to y -110, keeping its x and z.
        m_StarObjTr.localPosition = new Vector3(m_StarObjTr.localPosition.x, -110f, m_StarObjTr.localPosition.z);
    }

	/// <summary>
	/// Callback for the boss icon load; the sprite name is the asset ID divided by ten, so asset
	/// 6420 selects sprite "642", and a missing unit row gives "0".
	/// </summary>
	private void imageLoadComDel(string _imgName)
    {
        if (m_UnitIconImg != null)
        {
            ((Component)m_UnitIconImg).gameObject.SetActive(true);
            int _assetID = 0;
            if (m_MonTable != null)
            {
                _assetID = m_MonTable.assetID;
            }

            AssetManager.instance.setAssetSprite(_imgName, m_UnitIconImg, (_assetID / 10).ToString());
        }
    }

    /// <summary>
    /// Callback for the monster collection load; it re-reads the boss index from the stage table
    /// when the load finishes and names the sprite as asset ID / 10, as imageLoadComDel does.
    /// </summary>
    private void unitIconImgLoadComDel(string _imgName)
    {
        if (m_UnitIconImg != null)
        {
            ((Component)m_UnitIconImg).gameObject.SetActive(true);
            int _monTableID = TableDataManager.instance.get_StageTableData(m_nStageIndex).bossMonIndex;
            int _assetID = TableDataManager.instance.get_UnitTable(_monTableID).assetID / 10;
            AssetManager.instance.setAssetSprite(_imgName, m_UnitIconImg, _assetID.ToString());
        }
    }

    /// <summary>
    /// Lets the map update the marker after a claim; refresh_State hides it once the user has the
    /// reward.
    /// </summary>
    public void Refresh_ExtraReward()
    {
        if (m_ExtraRewardObj != null)
        {
            m_ExtraRewardObj.refresh_State();
        }
    }

    public void Release()
    {
        release_Icon();
        if (m_ExtraRewardObj != null)
        {
            m_ExtraRewardObj.Release();
        }
    }
	
	
	void Start ()
	{
        // m_NormalStageBtn may have been destroyed by set_StageIcon, so it is subscribed only
        // while it still compares non-null.
        m_BossStageBtn.OnClick += stage_ClickUI;

        if (m_NormalStageBtn != null)
        {
            m_NormalStageBtn.OnClick += stage_ClickUI;
        }
	}

    private void stage_ClickUI()
    {
        // m_StageEventDel must already be set by set_StageIcon before any click reaches here.
        m_StageEventDel(m_nStageIndex, m_DungeonType);
    }

    private void release_Icon()
    {
        if (!string.IsNullOrEmpty(m_sImgName))
        {
            AssetManager.instance.ReleaseAsset(m_sImgName);
        }
        // Clearing the name stops a second call from releasing the same asset again.
        m_sImgName = null;
    }

    public GameObject GetStageObject()
    {
        // Any stage type other than Boss returns the normal object.
        return m_StageType == StageType.Boss ? m_BossStageObj : m_NormalStageObj;
    }
}
