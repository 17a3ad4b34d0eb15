/*
 * Holds a fixed row of five item icons that Initialize creates once and later calls reuse.
 * update_ItemList fills the first slots from a data list and hides the rest. reset_ItemList and
 * release_ItemList pass through to every icon, and get_Item finds an icon by table id and money
 * type. Initialize must run first, since the list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemIconScrollGroup : MonoBehaviour {
    public int m_nListIndex;
    public Transform m_ListTr;

    private List<Item_IconObj> m_ItemList = new List<Item_IconObj>();

    public void Initialize(int _idx) {
        m_nListIndex = _idx;

        Vector3 position = Vector3.zero;
        Vector3 scale = new Vector3(0.86f, 0.86f, 1f);

        // The x positions come out as -160, -80, 0, 80 and 160, at 0.86 scale.
        for (int i = 0; i < 5; i++) {
            position.x = -160f + 80 * i;
            Item_IconObj icon = UIManager.instance.MakeItemIconObj(m_ListTr, position);
            icon.transform.localScale = scale;
            icon.gameObject.SetActive(false);
            m_ItemList.Add(icon);
        }
    }

    /// <summary>
    /// Each icon is released before it is refilled; data entries beyond the fifth are ignored.
    /// </summary>
    public void update_ItemList(List<ItemIconData> _pData, ItemIcon_ClickDel _clickDel, ItemIcon_ClickDel _minusDel) {
        for (int i = 0; i < m_ItemList.Count; i++) {
            Item_IconObj icon = m_ItemList[i];
            icon.Release();

            if (i < _pData.Count) {
                icon.gameObject.SetActive(true);
                icon.set_IconData(_pData[i], _clickDel);
                icon.set_MinusBtnEvent(_minusDel);
                icon.GlowEffectOn(false);

                // During a tutorial, an item with table id 18 registers its collider as tutorial
                // button 70.
                if (TutoManager.instance.IsPlay && _pData[i].tableID == 18) {
                    TutoManager.instance.BtnAdd(70, icon.m_Collider.gameObject);
                }
            } else {
                icon.gameObject.SetActive(false);
            }
        }
    }

    public void reset_ItemList() {
        for (int i = 0; i < m_ItemList.Count; i++) {
            m_ItemList[i].ReinforceMatInitialize();
        }
    }

    public void release_ItemList() {
        for (int i = 0; i < m_ItemList.Count; i++) {
            m_ItemList[i].Release();
        }
    }

    /// <summary>
    /// Returns the first icon matching both table id and money type, or null.
    /// </summary>
    public Item_IconObj get_Item(int _tableID, MoneyType _type) {
        for (int i = 0; i < m_ItemList.Count; i++) {
            if (m_ItemList[i].tableID == _tableID && m_ItemList[i].type == _type) {
                return m_ItemList[i];
            }
        }
        return null;
    }
}
