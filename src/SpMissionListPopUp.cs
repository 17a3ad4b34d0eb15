using System;
using System.Collections.Generic;
using UnityEngine;

public class SpMissionListPopUp : PopupControl
{
	public Transform m_GetItemTr;

	public tk2dUIScrollableArea m_scrollList;

	public tk2dUIItem m_OkBtn;

	public GameObject m_listObj;

	private Vector3 listPos = new Vector3(0f, 155f, 0f);

	private int listHei = 130;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.m_OkBtn.OnClick += new Action(this.TouchOkButton);
		int num = 0;
		int count = 0;
		MissionData missionData = MissionManager.instance.get_SpecialMission();
		if (missionData != null)
		{
			num = missionData.idx;
			count = missionData.Count;
		}
		Dictionary<int, MissionTableData> missionTableDic = TableDataManager.instance.get_MissionTableDic(MissionType.Special);
		Dictionary<int, MissionTableData>.Enumerator enumerator = missionTableDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.m_listObj) as GameObject;
			gameObject.transform.parent = this.m_GetItemTr;
			gameObject.transform.localPosition = this.listPos;
			// Entries below the current mission idx count as Complete; the current one and later
			// ones stay Open.
			MissionSta sta = (num <= enumerator.Current.Value.idx) ? MissionSta.Open : MissionSta.Complete;
			// Only the current mission gets the progress count; every other entry shows 0.
			gameObject.GetComponent<MissionListItem>().set_spMission(enumerator.Current.Value, sta, (num != enumerator.Current.Value.idx) ? 0 : count);
			// Rows stack downward from y 155 in steps of 130, and the scroll length is count times
			// 130.
			this.listPos.y = this.listPos.y - (float)this.listHei;
		}
		this.m_scrollList.ContentLength = (float)missionTableDic.Count * (float)this.listHei;
		BringIn();
	}

	private void makeListItem(int _index, MissionTableData _pData)
	{
	}
}
