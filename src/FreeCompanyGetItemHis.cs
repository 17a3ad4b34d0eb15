/*
 * Shows a free company battle result: boss info, gold gained and a grid of dropped item icons,
 * four per row, with the scroll length fitted to the row count; Release frees the boss window and
 * every icon made.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FreeCompanyGetItemHis : MonoBehaviour {
    
	public FreeCompanyBossInfoWindow m_BossInfoWindow;

	public tk2dUIScrollableArea m_ScrollArea;
	public Transform m_Tr;

	public TextMesh m_GetGoldText;



	/// <summary>
	/// Grid origin; set_List overwrites its coordinates, and those changes carry into later calls.
	/// </summary>
	Vector3 START_POS = new Vector3(-144f, 51f, 0f);
	float GAP = 96f;
	int MAX_WIDTH = 4;
	float ITEM_SCALE = 0.8f;

	List<Item_IconObj> m_ItemIconList = new List<Item_IconObj>();


	public void set_List(FreeCompanyData _data)
	{
		m_BossInfoWindow.set_Unit(_data.monIndex / 10, _data.monGradeNum, false);

		m_GetGoldText.text = _data.getGoldNum.ToString();


		if(_data.dropItemList.Count <= 4)
		{
			// Centres a single row: 3 items give -96, placing icons at -96, 0 and 96.
			float startX = (_data.dropItemList.Count - 1) * (- GAP / 2f);
			
			START_POS.y = 0.0f;
			START_POS.x = startX;
		}
		else if(_data.dropItemList.Count <= 8)
		{
			// Two rows straddle the centre at 48 and -48; above 8 items the origin is left as it
			// is.
			START_POS.y = GAP / 2f;
		}


		int nX = 0;
		int nY = 0;

		for(int i = 0; i < _data.dropItemList.Count; i++)
		{
			nX = i % MAX_WIDTH;
			nY = i / MAX_WIDTH;



			GetItemData itemData = _data.dropItemList[i];

			Item_IconObj itemIcon = UIManager.instance.MakeItemIconObj(m_Tr, START_POS + new Vector3(nX * GAP, - nY * GAP, 0f));
			itemIcon.transform.localScale = Vector3.one;

			itemIcon.set_IconData(itemData.itemIconType, itemData.itemID);
			itemIcon.set_HaveNum((int)itemData.itemCount);
			
			m_ItemIconList.Add(itemIcon);
		}

		// 스크롤 길이 세팅
		int nLineCount = Mathf.CeilToInt((float)_data.dropItemList.Count / (float)MAX_WIDTH);
		// For example 6 items make 2 rows, giving 96 * 0.8 * 2 = 153.6.
		m_ScrollArea.ContentLength = GAP * ITEM_SCALE * nLineCount;
	}


	public void Release()
	{
		m_BossInfoWindow.Release();

		for(int i = 0; i < m_ItemIconList.Count; i++)
		{
			m_ItemIconList[i].Release();
		}
		m_ItemIconList.Clear();
	}
}
