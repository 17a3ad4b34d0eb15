/*
 * Shows one package reward: creates an item icon under m_ItemIconTr, hides the icon's held count
 * and writes the reward amount to its own text. Release frees the icon's asset.
 */
using UnityEngine;

public class LevelPackageListItem : MonoBehaviour
{
    public Transform m_ItemIconTr;
    public TextMesh m_ItemCountText;

    Item_IconObj m_ItemIcon;

    GetItemData m_ItemData;

    public void set_ItemData(GetItemData _itemData)
    {
        m_ItemData = _itemData;
        m_ItemIcon = UIManager.instance.MakeItemIconObj(m_ItemIconTr, Vector3.zero);
        m_ItemIcon.set_IconData(new ItemIconData(m_ItemData.itemIconType, m_ItemData.itemID, (int)m_ItemData.itemCount));
        m_ItemIcon.hide_HaveNum(true);
        m_ItemCountText.text = m_ItemData.itemCount.ToString();
    }

    public void Release()
    {
        if (m_ItemIcon != null)
        {
            m_ItemIcon.Release();
        }
    }
}
