using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 전투 중 자동 카메라 : 살아 있는 유닛들의 가운데를 천천히 따라간다.
/// 회차 이동이 끝난 위치(setMoveBasePos)를 기준으로, 유닛 중심이 기준에서 벗어난 만큼 카메라를 옮긴다.
/// 사용자가 화면을 돌린 뒤에는 잠시(initWalkTime) 기다렸다가 다시 따라간다.
/// </summary>
public class AutoCameraWalkControl : MonoBehaviour
{
	Camera m_Camera;
	Transform m_CameraTr;

	Vector3 m_BasePos;
	Vector3 m_BaseCenter;
	bool m_bBaseSet = false;
	float m_fWaitTime = 0f;

	//다시 따라가기 전 대기 시간
	const float WALK_WAIT_TIME = 1.0f;
	//따라가는 속도(초당 비율)
	const float WALK_LERP = 1.5f;
	//기준에서 움직일 수 있는 최대 거리
	const float MAX_WALK_DIST = 40f;

	public void Init(Camera _camera, Transform _cameraTr)
	{
		m_Camera = _camera;
		m_CameraTr = _cameraTr;
		m_bBaseSet = false;
	}

	public void initWalkTime()
	{
		m_fWaitTime = WALK_WAIT_TIME;
	}

	/// <summary>
	/// 현재 카메라 위치와 유닛 중심을 이동 기준으로 정한다.
	/// </summary>
	public void setMoveBasePos()
	{
		if (m_CameraTr == null) return;
		m_BasePos = m_CameraTr.position;
		m_BaseCenter = get_UnitCenterPos();
		m_bBaseSet = true;
	}

	public void init_RealRaidCamera()
	{
		m_bBaseSet = false;
		m_fWaitTime = 0f;
	}

	/// <summary>
	/// 살아 있는 유닛들의 중심(없으면 카메라가 보는 앞쪽).
	/// </summary>
	public Vector3 get_ViewPortCenterPos()
	{
		Vector3 center = get_UnitCenterPos();
		if (center == Vector3.zero && m_Camera != null)
			return m_Camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 50f));
		return center;
	}

	Vector3 get_UnitCenterPos()
	{
		Vector3 sum = Vector3.zero;
		int nCnt = 0;
		add_Center(UnitManager.instance.heroUnitList, ref sum, ref nCnt);
		add_Center(UnitManager.instance.monUnitList, ref sum, ref nCnt);
		return nCnt > 0 ? sum / nCnt : Vector3.zero;
	}

	void add_Center(List<ComponentController> _list, ref Vector3 _sum, ref int _nCnt)
	{
		for (int i = 0; i < _list.Count; i++)
		{
			if (_list[i] != null && _list[i].check_UnitLive())
			{
				_sum += _list[i].get_Pos();
				_nCnt++;
			}
		}
	}

	public void OnUpdate()
	{
		if (m_CameraTr == null) return;
		if (!m_bBaseSet) setMoveBasePos();
		if (m_fWaitTime > 0f)
		{
			m_fWaitTime -= Time.deltaTime;
			return;
		}
		Vector3 offset = get_UnitCenterPos() - m_BaseCenter;
		offset.y = 0f;
		if (offset.magnitude > MAX_WALK_DIST)
			offset = offset.normalized * MAX_WALK_DIST;
		m_CameraTr.position = Vector3.Lerp(m_CameraTr.position, m_BasePos + offset, Mathf.Clamp01(Time.deltaTime * WALK_LERP));
	}

	/// <summary>
	/// 실시간 레이드 : 내 히어로를 따라간다.
	/// </summary>
	public void OnUpdateRealRaid()
	{
		if (m_CameraTr == null) return;
		int nMyIdx = RaidManager.instance.MyUnitIndex;
		ComponentController myHero = UnitManager.instance.get_NetHero(TeamType.Hero, nMyIdx);
		if (myHero == null || !myHero.check_UnitLive()) return;
		if (!m_bBaseSet)
		{
			m_BasePos = m_CameraTr.position;
			m_BaseCenter = myHero.get_Pos();
			m_bBaseSet = true;
		}
		Vector3 offset = myHero.get_Pos() - m_BaseCenter;
		offset.y = 0f;
		m_CameraTr.position = Vector3.Lerp(m_CameraTr.position, m_BasePos + offset, Mathf.Clamp01(Time.deltaTime * WALK_LERP));
	}
}
