/*
 * Lists six time-limited tower dungeons, one TowerListItem per slot transform, and refreshes them
 * every second. The first BringIn requests the dungeon list from the server. The response stores
 * the dungeon data, builds and fills the items, and starts a one-second refresh loop. After
 * Dismiss, the next BringIn starts that loop again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeTowerUI : UIBase {

	public Transform[] 	m_listTrans;
	public GameObject	m_listObj;

	bool m_bDismiss = false;

	List< TowerListItem > m_TowerList = new List< TowerListItem >();

	public override void Save_UI()
	{
		m_SaveFormData = new UISaveForm( m_uiInfoType , 0, SortType.Max , null, null, Vector3.zero , null);
		GameData.UISaveQueue.Add(m_uiInfoType , m_SaveFormData);
	}

	public override void Load_UI()
	{

	}

	public override void refreshValue()
	{
		set_Data();
	}

	public override void BringIn()
	{
		base.BringIn();

		UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
		UIManager.instance.hide_BotBtn( true );

		if( m_bInit == false )
		{
			m_bInit = true;
			NetManager.instance.Send_GetDgnLst(DungeonType.TimeTower,recive_GetDgnLst);
		}else if(m_bDismiss == true){
			Call_Coroutine();

			m_bDismiss = false;
		}
	}

	void Call_Coroutine()
	{
		// Unity will not start a coroutine on an inactive object, so a hidden object is switched
		// on for the call.
		if( gameObject.activeSelf )
		{
			StartCoroutine( update_CheckTime() );
		}else
		{
			gameObject.SetActive(true);
			StartCoroutine( update_CheckTime() );
			gameObject.SetActive(false);
		}
	}

	void recive_GetDgnLst(Dictionary< string, object > _pData)
	{
		UserMain.instance.set_DungeonData( _pData );

		set_Data();

		Call_Coroutine();

		UIManager.instance.refreshMenuControl();
	}

	IEnumerator update_CheckTime()
	{
		while(true)
		{
			check_Time();
			yield return new WaitForSeconds(1f);
		}
	}

	public override void Dismiss()
	{
		base.Dismiss();

		m_bDismiss = true;
	}

	public override void backPopUp()
	{
		base.backPopUp();
	}

	void makeDungeonList()
	{
		GameObject _obj    = null;
		TowerListItem list = null;

		// Exactly six items are made, and each keeps its slot index for its enter button.
		for(int i=0; i<6; i++)
		{
			_obj = UnityEngine.Object.Instantiate(m_listObj)as GameObject;
			_obj.transform.parent = m_listTrans[i];
			_obj.transform.localPosition = Vector3.zero;

			list = _obj.GetComponent<TowerListItem>();
			list.initItem( i );

			m_TowerList.Add( list );
		}
	}

	void set_Data()
	{
		if(m_TowerList.Count == 0) makeDungeonList();

		WorldTableData _data;
		StageData stageData;

		for(int i=0; i<6 ; i++)
		{
			// The first stages of the towers sit eight apart: slot 0 uses stage 1, slot 1 uses
			// stage 9 and slot 5 uses stage 41.
			stageData = new StageData( DungeonType.TimeTower, i*8 + 1, 0 );
			int _worldIndex = stageData.worldIndex;
			_data = TableDataManager.instance.get_WorldTableData( _worldIndex );
			m_TowerList[i].set_DungeonData( _data );
		}
	}

	void check_Time()
	{
		WorldTableData _data;
		StageData stageData;

		for(int i=0; i<6 ; i++)
		{
			// Calling set_DungeonData again each second refreshes the open state, the countdown
			// and the enter count.
			stageData = new StageData( DungeonType.TimeTower, i*8 + 1, 0 );
			int _worldIndex = stageData.worldIndex;
			_data = TableDataManager.instance.get_WorldTableData( _worldIndex );
			m_TowerList[i].set_DungeonData( _data );
		}
	}

}
