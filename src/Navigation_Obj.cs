/*
 * Configures one navigation entry that leads to a dungeon, shop, stage or gacha screen. Each of
 * the four set_ methods records its target, shows either the active or the lock object, sets the
 * label and attaches the matching click handler. The click handlers close every open UI with
 * Dismiss_AllUI before adding the target menu. Some handlers also pass the selection to that menu
 * through GameData fields. set_Back alternates a background by index to stripe the list.
 */
using UnityEngine;

public class Navigation_Obj : MonoBehaviour 
{
    public tk2dUIItem m_Btn_StageEnter;

    public GameObject m_StageActive;
    public GameObject m_StageLock;
    public TextLabel m_StageName;
    public GameObject m_Back;

    private StageData m_StageData;
    private StageTableData m_StageTableData;
    private ShopType m_ShopType;
    private DungeonType m_DungeonType;
    private MoneyType m_CustomType;
    private int m_CustomIDX;

    private DungeonType dungeonType { get { return m_DungeonType; } }

    public void set_DungeonData(DungeonType _type)
    {
        m_DungeonType = _type;

        bool bEnter = false;
        // Only Equip is handled, and it unlocks at player level 15 or higher, so level 14 stays
        // locked. Any other type keeps bEnter false, so the entry shows locked and its label is
        // not set.
        switch (m_DungeonType)
        {
            case DungeonType.Equip:
                if (UserMain.instance.playerLv >= 15)
                {
                    bEnter = true;
                }

                m_StageName.text = TextData.PopUpText[74];
                break;
        }

        m_StageActive.SetActive(bEnter);
        m_StageLock.SetActive(!bEnter);
        m_Btn_StageEnter.OnClick += DungeonEnterEvent;
    }

    public void set_ShopData(ShopType _type)
    {
        m_ShopType = _type; 
        ShopTableData tableData = TableDataManager.instance.get_ShopTableData(m_ShopType);

        // The active object shows when the shop is open and the lock object when it is closed.
        m_StageActive.SetActive(tableData.check_ShopOpen());
        m_StageLock.SetActive(!tableData.check_ShopOpen());
        m_StageName.text = string.Format(TextData.UnitUIText[37], TextData.ShopTypeText[(int)m_ShopType]);
        m_Btn_StageEnter.OnClick += ShopEnterEvent;
    }

    public void set_StageData(StageData _data)
    {
        m_StageData = _data;
        m_StageTableData = TableDataManager.instance.get_StageTableData(m_StageData.stageIndex);

        bool bEnter = UserMain.instance.check_EnterStage(_data);
        
        m_StageActive.SetActive(bEnter);
        m_StageLock.SetActive(!bEnter);

        // The label pairs the stage name with a Normal or Elite suffix; other dungeon types leave
        // the label unchanged.
        switch (m_StageTableData.dungeonType)
        {
            case DungeonType.Normal:
                {
                    m_StageName.text = TextData.FormatText(TextData.StatInfoText[0], m_StageTableData.stageName, TextData.StageUIText[5]);
                }
                break;
            case DungeonType.Elite:
                {
                    m_StageName.text = TextData.FormatText(TextData.StatInfoText[0], m_StageTableData.stageName, TextData.StageUIText[6]);
                }
                break;
        }
        m_Btn_StageEnter.OnClick += StageEnterEvent;
    }

    public void set_CustomizeData(MoneyType _itTp, int _idx)
    {
        m_CustomType = _itTp;
        m_CustomIDX = _idx;

        // Only SoStn with index 0 or 51 changes the display. Index 0 unlocks once stage 68 has at
        // least one star, and index 51 is active only while VIPPoint is 0. Other types or indexes
        // leave both objects and the label as they were, but the click handler is still attached.
        if (m_CustomType == MoneyType.SoStn)
        {
            switch(m_CustomIDX)
            {
                case 0:
                    bool bEnter = UserMain.instance.get_StageStarNum(68) > 0;
                    m_StageActive.SetActive(bEnter);
                    m_StageLock.SetActive(!bEnter);
                    m_StageName.text = TextData.UnitUIText[39];
                    break;
                case 51:
                    m_StageActive.SetActive(UserMain.instance.VIPPoint == 0);
                    m_StageLock.SetActive(UserMain.instance.VIPPoint != 0);
                    m_StageName.text = TextData.UnitUIText[38];
                    break;
            }
        }

        m_Btn_StageEnter.OnClick += CustomizeEvent;
    }

    #region event
    private void ShopEnterEvent()
    {
        UIManager.instance.Dismiss_AllUI();

        GameData.SelectedShopType = m_ShopType;
        UIManager.instance.addUIMenu(UI_InfoType.LobbyShopUI);
    }

    private void DungeonEnterEvent()
    {
        // EquipDungeon is both the default and the only mapped case, so every dungeon type opens
        // the equip dungeon menu.
        UI_InfoType type = UI_InfoType.EquipDungeon;

        switch (m_DungeonType)
        {
            case DungeonType.Equip: type = UI_InfoType.EquipDungeon; break;
        }

        UIManager.instance.Dismiss_AllUI();
        UIManager.instance.addUIMenu(type);
    }

    private void StageEnterEvent()
    {
        UIManager.instance.Dismiss_AllUI();

        // A fresh StageData is built from the index, and its dungeonType picks the world menu:
        // Normal opens NormalWorld, and any other type opens EliteWorld.
        GameData.SelectStage = new StageData(m_StageData.stageIndex);
        UI_InfoType uiType = GameData.SelectStage.dungeonType == DungeonType.Normal ? 
                                    UI_InfoType.NormalWorld : UI_InfoType.EliteWorld;

        // The world UI data is set with the DropPos open type and the stage index before the menu
        // is added.
        GameData.WorldUIData = new WorldUIData(WorldOpenType.DropPos, m_StageData.stageIndex);
        UIManager.instance.addUIMenu(uiType);
    }

    private void CustomizeEvent()
    {
        if (m_CustomType == MoneyType.SoStn)
        {
            // When check_GachaOpen fails, the click does nothing and open menus stay up.
            if (UserMain.instance.check_GachaOpen())
            {
                UIManager.instance.Dismiss_AllUI();
                UIManager.instance.addUIMenu(UI_InfoType.GachaUI);
            }
        }
    }
    #endregion

    public void set_Back(int _idx)
    {
        // Even indexes show the background and odd ones hide it; for example, indexes 0 and 2 get
        // it, while 1 and 3 do not.
        if (_idx % 2 == 0)
        {
            m_Back.SetActive(true);
        }
        else
        {
            m_Back.SetActive(false);
        }
    }
}
