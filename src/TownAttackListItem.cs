/*
 * Fills one row of the attack list from a TownAttackData. It shows the user's icon and stats, plus
 * one reward slot for each town type. When its attack button is pressed it hands the same data
 * back through the delegate it was given.
 */
using UnityEngine;

public class TownAttackListItem : MonoBehaviour {
    public Transform m_UserIconTr;
    public tk2dUIItem m_AttackBtn;
    public TextMesh m_UserLevelText;
    public TextReSize m_UserNameText;
    public TextMesh m_AverageBattlePointText;
    public Transform[] m_TownGetItemTr;
    public tk2dSprite[] m_TownGetItemIconSp;
    public TextMesh[] m_TownGetItemCountText;

    User_IconObj m_UserIcon;
    TownAttackData m_TownAttackData;
    TownAttackListDel m_Del;

    /// <summary>
    /// Reads the data stored by set_TownAttackItem.
    /// </summary>
    TownAttackData townAttackData { get { return m_TownAttackData; } }
    void Start()
    {
        m_AttackBtn.OnClick += AttackBtnUI;
    }

    public void set_TownAttackItem(TownAttackData _data, TownAttackListDel _del)
    {
        m_TownAttackData = _data;
        m_Del = _del;
        m_UserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTr, Vector3.zero);
        m_UserIcon.transform.localScale = Vector3.one;
        m_UserIcon.set_UserIcon(townAttackData.userRepMonIndex, townAttackData.userOutLineNum);
        m_UserNameText.text = townAttackData.userNickName;
        m_UserLevelText.text = townAttackData.userLevel.ToString();
        m_AverageBattlePointText.text = townAttackData.battlePoint.ToString();

        // The slot arrays are indexed in step with townTypeArr and itemCountArr, so each must hold
        // at least townTypeArr.Length entries.
        for (int i = 0; i < townAttackData.townTypeArr.Length; ++i)
        {
            switch (townAttackData.townTypeArr[i])
            {
                case TownType.Mercenary:
                    // A Mercenary slot is hidden, but its count text is still written below.
                    m_TownGetItemTr[i].gameObject.SetActive(false);
                    break;
                case TownType.GoldMine:
                    m_TownGetItemIconSp[i].SetSprite(TextData.getSpriteName(TextData.CommonIcon, (int)CommonIconStr.gold));
                    m_TownGetItemIconSp[i].scale = DefineClass.g0_7Vector;
                    break;
                case TownType.ExpMine:
                    m_TownGetItemIconSp[i].SetSprite(TextData.getSpriteName(TextData.CommonIcon, (int)CommonIconStr.ICO_UI_EXP));
                    m_TownGetItemIconSp[i].scale = DefineClass.g0_8Vectro;
                    break;
                case TownType.EquipEnchantMine:
                    m_TownGetItemIconSp[i].SetSprite(TextData.getSpriteName(TextData.CommonIcon, (int)CommonIconStr.ringRefine));
                    m_TownGetItemIconSp[i].scale = DefineClass.g0_8Vectro;
                    break;
                // Types not listed here keep whatever sprite the prefab had.
                default:
                    break;
            }

            m_TownGetItemCountText[i].text = townAttackData.itemCountArr[i].ToString();
        }
    }

    public void Release()
    {
        // m_UserIcon is assigned only by set_TownAttackItem, so Release expects that call to have
        // run first.
        m_UserIcon.Release_Asset();
    }

    void AttackBtnUI()
    {
        // Without a delegate the press does nothing.
        if(m_Del != null)
        {
            m_Del(townAttackData);
        }
    }
}
