/*
 * Shows the rank battle history list. On the first BringIn it hooks up the close button and
 * requests the history over the network. The callback stores the reply in RankBattleManager,
 * creates one prefab row for each entry, stacks the rows 120 units apart starting at y=185, and
 * sizes the scroll area to fit them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankBattle_BattleHistory :  UIBase
{
	private Object m_pListObj = null;
	//버튼 
	public tk2dUIItem	m_closeBtn;
	public tk2dUIScrollableArea m_scroll;
	//출력
	public Transform m_ListTrans;
	private Vector3 listStartPos;
	private float listAddY = 120;
	#region UIBase
	public override void BringIn()
	{
		base.BringIn();
		if(!m_bInit)
		{
			m_closeBtn.OnClick += TouchCloseBtn;
			NetManager.instance.GetRankHis( reciveRankHis );
		}
		m_bInit	= true;
	}
	#endregion
	#region 버튼이벤트
	private void TouchCloseBtn()
	{
		UIManager.instance.release_UI();
	}
	#endregion

	private void reciveRankHis( Dictionary<string, object> _pData )
	{
		RankBattleManager.instance.setRankHis( _pData );

		int count = 0;
		for(int i=0; i<RankBattleManager.instance.RankHisList.Count; ++i )
		{
			makeListItem( count++, RankBattleManager.instance.RankHisList[i] );
		}
		m_scroll.ContentLength = listAddY * RankBattleManager.instance.RankHisList.Count;
	}

	private void makeListItem( int _nIndex, RankHisData _pData )
	{
		if(m_pListObj == null)
			m_pListObj= Resources.Load ("UI_RH/ListItem/RankBattleHistory_Obj");

		GameObject pObj = Instantiate(m_pListObj) as GameObject;
		pObj.transform.parent = m_ListTrans;
		
		// Rows step downward from 185: index 0 sits at 185, index 1 at 65 and index 2 at -55.
		listStartPos.y = 185- (listAddY * _nIndex);
		pObj.transform.localPosition=listStartPos;
		pObj.GetComponent<RankBattleHistory_Obj>().setData( _pData );
	}
}
