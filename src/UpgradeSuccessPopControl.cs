/*
 * Shows the result of an equipment upgrade: the icon and name of the equipment the selected item
 * turns into, plus each stat option before and after. The new data is the table entry at the
 * selected equipment's nextTableID, compared slot by slot with its current table.
 */
using UnityEngine;

public class UpgradeSuccessPopControl : PopupControl
{
    public Transform m_EquipTr;
    public GameObject m_Equipment_Prefab;
    Equipment_IconObj m_EquipIcon;

    public TextMesh m_EquipName;
    
    public GameObject[] m_aOption;
    public TextMesh[] m_aOptionName;
    public TextMesh[] m_aBeforeValue;
    public TextMesh[] m_aAfterValue;

    public tk2dUIItem m_Btn_OK;

    public override void Release()
    {
        base.Release();

        if (m_EquipIcon != null)
        {
            this.m_EquipIcon.Release();
        }
    }


    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);
        
        this.m_Btn_OK.OnClick += this.TouchOkButton;
        
        // Registers the OK button with the tutorial manager under id 69.
        TutoManager.instance.BtnAdd(69, m_Btn_OK.gameObject).SetPosChangeFlag(false);
 
        EquipmentTableData baseData = GameData.SelectedEquip.table;
        EquipmentTableData changeData = TableDataManager.instance.get_EquipmentTableData(GameData.SelectedEquip.table.nextTableID);

        m_EquipName.text = changeData.name;

        GameObject Obj = Instantiate(m_Equipment_Prefab) as GameObject;
        Transform temp = Obj.transform;
        temp.parent = m_EquipTr;
        temp.localScale = Vector3.one;
        temp.localPosition = new Vector3(0, 0, -10);

        m_EquipIcon = Obj.GetComponent<Equipment_IconObj>();

        m_EquipIcon.set_EquipData(changeData, 0, 1, null);

        int num = 0;
        // Options with no type or a value of 0 are skipped and the rest are packed into
        // consecutive rows, so options Atk 10, None, Def 5 fill rows 0 and 1. Each row is hidden
        // at its own index before it can be reused, so unused rows end hidden.
        for (int i = 0; i < changeData.aOption.Length; i++)
        {
            m_aOption[i].SetActive(false);

            if (changeData.aOption[i].statType != StatType.None && changeData.aOption[i].statNum > 0)
            {
                m_aOption[num].SetActive(true);
                m_aOptionName[num].text = TextData.StatTypeText[(int)changeData.aOption[i].statType];
                // The before value is written only when the old option in the same slot has the
                // same stat type; otherwise that text is left as it was.
                if (changeData.aOption[i].statType == baseData.aOption[i].statType)
                {
                    m_aBeforeValue[num].text = baseData.aOption[i].statNum.ToString();
                }
                m_aAfterValue[num].text = changeData.aOption[i].statNum.ToString();
                num++;
            }
        }

        BringIn();
    }
}
