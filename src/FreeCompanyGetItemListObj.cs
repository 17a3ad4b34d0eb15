/*
 * Shows the grade sprite for one orb grade and lays that orb's items out in a row of scaled icons.
 * The icons are kept so Release can release them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 자유 전대 결과의 한 줄: 구슬 등급과 그 구슬에서 나온 아이템들.
/// </summary>
public class FreeCompanyGetItemListObj : MonoBehaviour {

	public tk2dSprite m_GradeImg;								// 구슬 등급
	public Transform m_ItemTr;									// 아이템 아이콘 위치

	float GAP = 96f;
	float ITEM_SCALE = 0.8f;

	List<Item_IconObj> m_ItemIconList = new List<Item_IconObj>();

	public void set_FreeCompanyGetItemList(int _gradeNum, List<GetItemData> _itemList)
	{
		// The sprite name is "Grade_" plus the number, so grade 3 gives "Grade_3".
		m_GradeImg.SetSprite("Grade_" + _gradeNum);

		for(int i = 0; i < _itemList.Count; i++)
		{
			GetItemData t_ItemData = _itemList[i];

			// The x step is GAP times ITEM_SCALE, 76.8, which matches the scaled icon width. The
			// third icon sits at 153.6.
			Item_IconObj t_ItemIcon = UIManager.instance.MakeItemIconObj(m_ItemTr, new Vector3(i * GAP * ITEM_SCALE, 0f, 0f));
			t_ItemIcon.transform.localScale = Vector3.one * ITEM_SCALE;

			t_ItemIcon.set_IconData(t_ItemData.itemIconType, t_ItemData.itemID);
			t_ItemIcon.set_HaveNum(t_ItemData.itemCount);

			m_ItemIconList.Add(t_ItemIcon);
		}
	}

	public void Release()
	{
		for(int i = 0; i < m_ItemIconList.Count; i++)
		{
			m_ItemIconList[i].Release();
		}
		// Icons are released and dropped from the list but not destroyed here.
		m_ItemIconList.Clear();
	}
}
