/*
 * Shows one boss entry in the raid list. set_ListItem derives a grade of 1 to 3 from the entry
 * level and uses it to pick the decoration, boss and effect assets. It also shows either the level
 * requirement or a free entry marker, and adds a drop item icon. A touch that passes the level
 * check hands the list index back through the callback. set_SelectIcon records whether this entry
 * is selected; the press handler hides the effect during a touch, and the release handler restores
 * it only for the selected entry.
 */
using UnityEngine;

public class RealRaidBossListItem : MonoBehaviour 
{
    public tk2dSprite m_BossBackImg;

    public tk2dSprite m_TopGradeDeco;
    public tk2dSprite m_BottomGradeDeco;

    public Transform m_DropItemTr;

    public tk2dTextMesh m_TeamExpText;
    public tk2dTextMesh m_EnterLevel;
    public GameObject m_LevelObj;
    public GameObject m_FreeEnterObj;

    public Transform m_SelectEffectTr;

    public tk2dUIItem m_BtnSelect;

    private Item_IconObj m_DropItemObj;

    private RealRaidTableData m_RealRaidTableData;
    private Delegate_Int m_Del;

    private int m_nListIndex;
    private int m_nEnterLevel;

    private int m_nDungeonGrade;

    private string TopDecoName = "NetDungeon_{0}-1";
    private string BottomDecoName = "NetDungeon_{0}-2";
    private string bossName = "NetDungeonBoss_{0}";
    private string effectName = "Effect/UI/RealRaidGrade_{0}";

    private bool m_bSelect;

    public RealRaidTableData realRaidTableData { get { return m_RealRaidTableData; } }

    public void set_ListItem(RealRaidTableData _raidTableData, int _listIndex, Delegate_Int _del)
    {
        m_Del = _del;

        m_nListIndex = _listIndex;
        m_RealRaidTableData = _raidTableData;

        m_nDungeonGrade = get_DungeonGrade(m_RealRaidTableData.enterUserLevel);
        // Decorations use 2 plus the grade, and the boss image uses the grade minus 1; for
        // example, grade 2 picks decoration 4 and boss 1.
        int deocoIndex = 2 + m_nDungeonGrade;
        m_TopGradeDeco.SetSprite(TextData.FormatText(TopDecoName, deocoIndex));
        m_BottomGradeDeco.SetSprite(TextData.FormatText(BottomDecoName, deocoIndex));

        m_BossBackImg.SetSprite(TextData.FormatText(bossName, m_nDungeonGrade - 1));

        // A level of 28 or below shows free entry and leaves m_nEnterLevel unchanged, which is 0
        // on a new item, so the level check on select passes. From 29 up, the level is shown and
        // enforced.
        if (m_RealRaidTableData.enterUserLevel <= 28)
        {
            m_EnterLevel.gameObject.SetActive(false);
            m_LevelObj.SetActive(false);
            m_FreeEnterObj.SetActive(true);
        }
        else
        {
            m_EnterLevel.gameObject.SetActive(true);
            m_LevelObj.SetActive(true);
            m_FreeEnterObj.SetActive(false);

            m_EnterLevel.text = m_RealRaidTableData.enterUserLevel.ToString();
            m_nEnterLevel = m_RealRaidTableData.enterUserLevel;
        }

        m_TeamExpText.text = m_RealRaidTableData.userExp.ToString();

        m_BtnSelect.OnClick += Select_BossListItem;
        m_BtnSelect.OnDown += OnDownEvent;
        m_BtnSelect.OnRelease += OnReleaseEvent;

        // The grade effect starts hidden under the select transform until set_SelectIcon or a
        // release on a selected entry shows it.
        GameObject gradeEff = Instantiate(Resources.Load(TextData.FormatText(effectName, m_nDungeonGrade))) as GameObject;
        gradeEff.transform.parent = m_SelectEffectTr;
        gradeEff.transform.localPosition = Vector3.zero;

        m_SelectEffectTr.gameObject.SetActive(false);

        // Only the first drop item is shown, along with its count.
        if (m_RealRaidTableData.getItemList.Count > 0)
        {
            m_DropItemObj = UIManager.instance.MakeItemIconObj(m_DropItemTr, Vector3.zero);
            m_DropItemObj.set_IconData(m_RealRaidTableData.getItemList[0]);
            m_DropItemObj.set_HaveNum(m_RealRaidTableData.getItemList[0].count);
        }
    }

    private int get_DungeonGrade(int _enterLevel)
    {
        // Levels 50 and up give grade 3, 30 to 49 give grade 2, and anything lower gives grade 1;
        // for example, 29 gives grade 1.
        if (_enterLevel >= 50) return 3;
        else if (_enterLevel >= 30) return 2;
        else return 1;
    }

    private void Select_BossListItem()
    {
        if (UserMain.instance.playerLv < m_nEnterLevel)
        {
            // 입장레벨이 부족합니다.
            PopUpManager.instance.addTimePopDialog(TextData.UnitUIText[19]);
            return;
        }

        // With no callback set, a touch that passes the level check does nothing.
        if (m_Del != null)
        {
            m_Del(m_nListIndex);
        }
    }

    private void OnDownEvent()
    {
        m_SelectEffectTr.gameObject.SetActive(false);
    }

    private void OnReleaseEvent()
    {
        if(m_bSelect)
        {
            m_SelectEffectTr.gameObject.SetActive(true);
        }
    }

    public void set_SelectIcon(bool _bSelect)
    {
        m_bSelect = _bSelect;
        m_SelectEffectTr.gameObject.SetActive(_bSelect);
    }

    public void Release()
    {
        if (m_DropItemObj != null)
        {
            m_DropItemObj.Release();
        }
    }
}
