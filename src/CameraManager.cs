/*
 * Drives the battle camera as a scene singleton that is found on first access. Each frame, unless
 * battle is paused, Update does one of three things: it lets the user orbit until release, runs a
 * focus state machine that swings the camera toward a hero or boss and back, or hands control to
 * AutoCameraWalkControl. Real-raid mode has its own update when regular updates are off.
 * LookAtHero and LookAtBoss save a base pose and start focusing, and the Smooth methods switch to
 * WaitBack once aligned. LookAtFinish or finish_Round then set Back, and BackLookAt eases the
 * camera back to the saved pose.
 */
using UnityEngine;
using System;

public class CameraManager : MonoBehaviour
{
	public enum FocusState
	{
		None,		
		Focusing,		//게임 플레이 포커싱 상태
		BossFocusing,	//보스 스폰 연출중 포커싱

		WaitBack,		//포커싱 완료후 처리 대기상태
		Back,			//포커싱 복귀상태

		OffRun,			//벌스 집락진 이펙트 때문에 대기
	}
	
	public void OnApplicationQuit()
	{
		// Dropping the static reference means a later instance access searches the scene again
		// instead of returning this object.
		cameraMain = null;
	}
	
	private void Awake()
	{		
		// Both cameras get the same field of view; the focus filter and focus camera stay hidden
		// until a LookAt call turns them on.
		mainCamera.fieldOfView = 52f;
		focusCamera.fieldOfView = 52f;

		m_pfocusFilterObj.SetActive(false);
		focusCamera.gameObject.SetActive(false);
		m_autoControl.Init(mainCamera, m_mainCameraTrans);
	}	
	
	#region ========= Main_Camera ===========================================================

	private static CameraManager cameraMain = null;
	public static CameraManager instance
	{
		get
		{
			if(cameraMain == null)
			{
				// The scene search runs only while nothing is cached, and it yields null when no
				// CameraManager exists.
				CameraManager obj = FindObjectOfType(typeof(CameraManager)) as CameraManager;			
				cameraMain = obj;				
			}
			
			return cameraMain;
		}
	}
	#endregion	
	


	#region ========= Main Interface =========================================================

	public Camera mainCamera;
	public Camera GUICamera;

	public Camera focusCamera;

	public AutoCameraWalkControl m_autoControl;
	
	public Transform m_mainCameraTrans;
	public CameraTouchOrbit m_pTouchObit;

	void Update()
	{		
		if(BattleManager.instance.isPauseBattle())
		{	//준비전  튀어나가는 현상
			return;
		}
		
		if(m_bUpdateCamera)
		{
			// User orbit takes priority over focusing and auto walk; releasing button 0 drops the
			// orbit target and restarts the auto-walk timer.
			if(m_bUserCameraRotate)
			{
				if(Input.GetMouseButtonUp(0))
				{
					m_bUserCameraRotate = false;
					m_pTouchObit.setTarget(false, Vector3.zero); 
					m_autoControl.initWalkTime();
				}
			}
			else 
			{
				if(m_focusSta != FocusState.None)			// 주인공 또는 보스가 스킬에 맞았을때 화면을 튀겨주는 연출
				{
					// WaitBack and OffRun match no case, so the camera holds still until
					// LookAtFinish or finish_Round sets Back.
					switch(m_focusSta)
					{
					case FocusState.Focusing:
						SmoothLookAt();		// 포커스 then 백 자연스럽게
						break;
					case FocusState.BossFocusing:
						SmoothBossLookAt();
						break;
					case FocusState.Back:
						BackLookAt();
						break;
					}
				}
				else
				{
					if(m_bAutoCameraOn)
					{
						m_autoControl.OnUpdate();						
					}
				}
			}
		}
		else if(m_bRealRaidCamemra)
		{
			// Real-raid updates run only while m_bUpdateCamera is false.
			m_autoControl.OnUpdateRealRaid();
		}
	}
	

	public void updateFreeCompanyCamera()
	{
		m_bUserCameraRotate = true;
		// Unlike updateRotateCamera, this orbits around the world origin with no battle or
		// auto-camera check.
		m_pTouchObit.setTarget(true, Vector3.zero); 
	}

	public void updateRotateCamera()
	{
		// Orbit is allowed only in battle with the auto camera on, and it pivots on the point
		// AutoCameraWalkControl reports at the viewport centre.
		if(BattleManager.instance.isBattleState() && m_bAutoCameraOn)
		{				
			m_bUserCameraRotate = true;
			m_pTouchObit.setTarget(true, m_autoControl.get_ViewPortCenterPos()); 
		}
	}
	
	public void setMainCameraTrans(Transform _CameraAniTrans) // 맵에 따라 카메라 Ani가 바뀌기 때문에 호출하는 함수
	{			
		// A null transform leaves the camera anchor where it is.
		if(_CameraAniTrans != null)
		{
			m_mainCameraTrans.parent = _CameraAniTrans;
			m_mainCameraTrans.localPosition = Vector3.zero;
			m_mainCameraTrans.localRotation = Quaternion.identity;
		}
	}
	
	public void initBattle(Transform _CameraAniTrans)
	{
		setMainCameraTrans(_CameraAniTrans);

		if(_CameraAniTrans != null)
		{
			// The identity rotation set just before is replaced by DefineClass.Rotate180 relative
			// to the new anchor.
			m_mainCameraTrans.localRotation = DefineClass.Rotate180;
		}
	}

	public void setRaidBattleView()
	{
		m_mainCameraTrans.parent = this.transform;
	}

	public void initBattleCameraPos()
	{
		m_mainCameraTrans.localPosition = Vector3.zero;
		m_mainCameraTrans.localRotation = DefineClass.Rotate180;
	}
	
	public void endBattle()
	{
		instance.mainCamera.transform.localPosition = Vector3.zero;
		instance.mainCamera.transform.localRotation = Quaternion.identity;
		
		m_bUpdateCamera = false;
		m_bAutoCameraOn = false;

		// endBattle is also called by CastleManager.releaseMap before a map is destroyed, so the
		// anchor must be taken back from the map here.
		if(m_mainCameraTrans.parent != this.transform)	//방어타워 배치, 퀘스트 배틀상황에서 카메라 이동이 발생해서 원위치 복귀
		{
			m_mainCameraTrans.parent = this.transform;
			m_mainCameraTrans.localPosition = Vector3.zero;
			m_mainCameraTrans.localRotation = Quaternion.identity;
		}

		set_RealRaidCamera(false);		
	}


	public void set_UpdateCamera(bool _bUpdate)
	{
		m_bUpdateCamera = _bUpdate;
	}

	public void set_RealRaidCamera(bool _bRaidCamera)
	{
		m_bRealRaidCamemra = _bRaidCamera;
		// Each toggle, on or off, also resets the auto control's raid camera state.
		m_autoControl.init_RealRaidCamera();
	}

	public void start_Battle( BattleRound _round, bool _bAutoCameraOn)
	{
		m_bUpdateCamera = true;
		// The current pose becomes the return pose for BackLookAt, so this should run after the
		// camera has been placed for the round.
		m_basePos  = mainCameraPos;
		m_baseRot = mainCameraRot;

		m_bAutoCameraOn = _bAutoCameraOn;
		m_autoControl.initWalkTime();
	}

	public void finish_Round()
	{
		// User orbit is ended first; otherwise an ongoing or finished hero focus is sent back,
		// while BossFocusing and OffRun are left as they are.
		if(m_bUserCameraRotate)
		{
			m_bUserCameraRotate = false;
			m_pTouchObit.setTarget(false, Vector3.zero); 
		}
		else if(m_focusSta == FocusState.Focusing || m_focusSta == FocusState.WaitBack)
		{
			m_focusSta = FocusState.Back;
		}
		m_autoControl.setMoveBasePos();	// 다음 카메라 Ani전 이동이 끝난 시점에 자동제어 좌표를 설정해주게 수정
	}

	public bool isCameraFocusing
	{
		get
		{
			return (m_focusSta != FocusState.None);
		}
	}
	
	public void cancleFocusing()
	{
		m_focusSta = FocusState.None;
	}

	/// <summary>
	/// The camera settles this far along its forward axis from the target: -105 leaves it 105 units
	/// short of the target on its own side, and -45 is used for the guild-battle change.
	/// </summary>
	private float m_LookAtOffsetLength = -105f;
	private float m_LookAtOffsetLengthGuildBattleChange = -45f;
	/// <summary>
	/// Lerp factors are deltaTime times these; at 60 fps, 8 closes about 0.13 of the remaining gap
	/// per frame.
	/// </summary>
	private float m_nLookDamping = 8;
	private float m_nBackDamping = 8;
	
	public bool checkUIEvent(Vector3 position)
	{
		// During a tutorial in the FreeCompany state every UI check reports no hit.
		if( Main.instance.mainState == MainState.FreeCompany &&
			TutoManager.instance.IsPlay )
		{
			return false;
		}

		Ray ray = GUICamera.ScreenPointToRay(position);
		RaycastHit hit;
		
		// Any collider hit by the GUI camera's ray counts, whatever component it carries.
		if(Physics.Raycast(ray, out hit))
		{
			if(hit.transform)		
			{			
				return true;
			}
		}		
		return false;
	}
	
	public tk2dUIItem checkUIItemEvent(Vector3 position)
	{
		Ray ray = GUICamera.ScreenPointToRay(position);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit))
		{
			if(hit.transform)
			{
				// Yields null when the hit object has no tk2dUIItem.
				return hit.transform.gameObject.GetComponent<tk2dUIItem>();
			}
		}	

		return null;
	}

	public Quaternion mainCameraRot
	{
		get
		{
			if(m_mainCameraTrans == null)
			{
				// Falls back to this object's rotation while no anchor is assigned.
				return transform.rotation;
			}
			
			return m_mainCameraTrans.rotation;
		}
	}
	
	public Vector3 mainCameraPos
	{
		get
		{
			return m_mainCameraTrans.position;
		}
	}

	public Transform mainCameraTrans
	{
		get
		{
			return m_mainCameraTrans;
		}
	}

	#endregion
	
	
	#region ========= UI_Camera ==============================================================
	
	public Vector3 mainCameraWorldToScreenPoint(Vector3 pos)
	{
		return mainCamera.WorldToScreenPoint(pos);
	}

	public Vector3 GUICameraScreenToWorldPoint(Vector3 pos)
	{
		return GUICamera.ScreenToWorldPoint(pos);
	}

	// 몬스터에 의한 포커싱이냐 보스에 의한 포커싱이냐
	public FocusState focusState { get { return m_focusSta; } }
	#endregion

	
	#region ========= private 부분 ================================
	
	// 스킬 효과로 인해 주인공/보스을 포커싱 하는 경우
	// 연출을 위한것
	public void LookAtHero(bool isEffOff, ComponentController _pCon , bool _bGuildBattleChange )
	{
		// The base pose is saved only when no focus is active, so chained hero focuses still
		// return to the pose from before the first one.
		if( m_focusSta == FocusState.None )
		{
			m_basePos = mainCameraPos;
			m_baseRot = mainCameraRot;
		}
		
		// 뷰 페이드때문에 대기해야하는 상황
		if(isEffOff)
		{
			// OffRun parks the state without moving the camera; Update ignores it, and
			// LookAtFinish turns it into Back.
			m_focusSta = FocusState.OffRun;
			return;
		}
		
		// LookAt을 셋팅
		m_nLookDamping = 8;
		m_LookAtPos = _pCon.get_Pos();
		// The anchor is turned to the target only to read its forward vector and is then restored,
		// so the offset is known without a visible jump; with forward (0,0,1) the goal lies 105
		// units before the target along z.
		Quaternion lastRot = m_mainCameraTrans.rotation;
		m_mainCameraTrans.LookAt(m_LookAtPos);		
		float lookAtOffSet = _bGuildBattleChange ? m_LookAtOffsetLengthGuildBattleChange : m_LookAtOffsetLength;
		m_LookAtOffset = m_mainCameraTrans.forward * lookAtOffSet;
		m_mainCameraTrans.rotation = lastRot;
		m_focusSta = FocusState.Focusing;
		m_pfocusFilterObj.SetActive(true);
		focusCamera.gameObject.SetActive(true);
	}

	public void LookAtBoss(ComponentController _pCon, Vector3 cameraOffSet)
	{
		// Unlike LookAtHero, this always overwrites the base pose.
		m_basePos = mainCameraPos;
		m_baseRot = mainCameraRot;

		m_LookAtPos = _pCon.get_UnitCenterPos();
		m_nLookDamping = 5;
		Quaternion lastRot = m_mainCameraTrans.rotation;
		m_mainCameraTrans.LookAt(m_LookAtPos);	
		// SmoothBossLookAt treats this offset as an absolute world position, not one added to the
		// target.
		m_LookAtOffset = cameraOffSet;
		m_mainCameraTrans.rotation = lastRot;
		m_focusSta = FocusState.BossFocusing;
		focusCamera.gameObject.SetActive(true);
	}


	public void LookAtFinish()
	{
		// 대부분의 스킬이 바라보는 포커싱이 진입/복귀인건 아니기 때문에 카메라에 변화가 오지 않는 경우
		// 이를 체크해서 처리해 주는 모양
		if(m_focusSta != FocusState.None)	//OffRun의 경우 조건을 태우려고
		{
			m_focusSta = FocusState.Back;
			m_pfocusFilterObj.SetActive(false);
			focusCamera.gameObject.SetActive(false);
		}
	}
	
	private void SmoothLookAt()
	{
		// Rotation and position both ease toward the goal, and the state becomes WaitBack once the
		// angle drops under 0.5 degrees, whatever the position.
		Quaternion lookRotation = Quaternion.LookRotation(m_LookAtPos - m_mainCameraTrans.position);	
		m_mainCameraTrans.rotation = Quaternion.Slerp(m_mainCameraTrans.rotation, lookRotation, Time.deltaTime * m_nLookDamping);		
		m_mainCameraTrans.position = Vector3.Lerp(m_mainCameraTrans.position, m_LookAtPos + m_LookAtOffset, Time.deltaTime * m_nLookDamping);
		float delta = Quaternion.Angle(m_mainCameraTrans.rotation, lookRotation);
		if( Mathf.Abs(delta) < 0.5f)
		{
			m_focusSta = FocusState.WaitBack;
		}
	}

	private void SmoothBossLookAt()
	{
		Quaternion lookRotation = Quaternion.LookRotation(m_LookAtPos - m_mainCameraTrans.position);
		m_mainCameraTrans.rotation = Quaternion.Slerp(m_mainCameraTrans.rotation, lookRotation, Time.deltaTime * m_nLookDamping);
		m_mainCameraTrans.position = Vector3.Lerp(m_mainCameraTrans.position, m_LookAtOffset, Time.deltaTime * m_nLookDamping);
		float delta = Quaternion.Angle(m_mainCameraTrans.rotation, lookRotation);
		// The boss focus uses a looser 1-degree threshold.
		if( Mathf.Abs(delta) < 1.0f)
		{
			m_focusSta = FocusState.WaitBack;
		}
	}


	private void BackLookAt()
	{
		m_mainCameraTrans.rotation = Quaternion.Slerp(m_mainCameraTrans.rotation, m_baseRot, Time.deltaTime * m_nBackDamping);
		m_mainCameraTrans.position = Vector3.Lerp(m_mainCameraTrans.position, m_basePos, Time.deltaTime * m_nBackDamping);
		
		// Only rotation is tested, so position may still be easing when focus returns to None.
		if (m_mainCameraTrans.rotation == m_baseRot)
		{
			m_focusSta = FocusState.None;
		}
	}
	#endregion	
	
	#region ========= Touch ======================================
	
	public GameObject check_TouchUnit(TeamType _type = TeamType.Max)
	{
		return check_TouchUnit(mainCamera, 3000, _type);
	}		
		
	public GameObject check_TouchUnit(Camera _camera, float _distance, TeamType _type = TeamType.Max)
	{
		Ray ray;
		// The first touch is used if there is one, otherwise the mouse.
		if(Input.touchCount > 0)
			ray = _camera.ScreenPointToRay(Input.touches[0].position);
		else
			ray = _camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hit = Physics.RaycastAll(ray, _distance);

		for(int i=0; i<hit.Length; i++)
		{
			// With the default TeamType.Max, and any team other than Hero, the first hit tagged
			// hero or monster wins; for Hero only monsters count.
			switch(_type)
			{	default :
					{
						if(hit[i].transform.gameObject.CompareTag(TextData.HERO) ||
							hit[i].transform.gameObject.CompareTag(TextData.MONSTER))
						{
							return hit[i].transform.gameObject;
						}
					}break;
				case TeamType.Hero :
					{
						if(hit[i].transform.gameObject.CompareTag(TextData.MONSTER))
						{
							return hit[i].transform.gameObject;
						}
					}break;
			}
			
		}	
		
		return null;
	}	
	
	public GameObject check_TouchObj()
	{
		// Uses Camera.main rather than mainCamera and takes only the nearest hit within 3000
		// units; a touch overrides the mouse ray.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(Input.touchCount > 0)
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		RaycastHit hit;
		

		if(Physics.Raycast(ray, out hit, 3000))
		{
			return hit.transform.gameObject;
		}		
		
		return null;
	}	
	
	public Vector3 getTouchAvoidPos()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hit = Physics.RaycastAll(ray, 1000);

		for(int i=0; i<hit.Length; i++)
		{
			// Returns the first ground-tagged hit within 1000 units, or Vector3.zero if there is
			// none.
			if(hit[i].transform.tag.CompareTo(TextData.GROUND) == 0)
			{
				return hit[i].point;
			}
		}
		
		return Vector3.zero;
	}
	
	public Vector3 getTouchGroundPos()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hit = Physics.RaycastAll(ray);

		for(int i=0; i<hit.Length; i++)
		{	
			// Hero and monster hits are skipped, and the first other hit point is returned;
			// Vector3.zero if nothing else is hit.
			if(hit[i].transform.CompareTag(TextData.HERO) ||
			   hit[i].transform.CompareTag(TextData.MONSTER))
			{
				continue;
			}

			return hit[i].point;				
		}
		
		return Vector3.zero;
	}
	
	#endregion
	
	#region ========= Camera_Shake =================================

	public CameraShake m_cameraShake;

	public void releaseBossSpwanEffect()
	{
		GUICamera.enabled = true;
	}

	public void moveMainCameraBossSpwanPos(ComponentController _pCon, Vector3 _pos)
	{
		LookAtBoss(_pCon, _pos);
		// The GUI camera stays off during the boss spawn until releaseBossSpwanEffect turns it
		// back on.
		GUICamera.enabled = false;
	}

	public void shakeCamera(float _nTime, float _nAmount)
	{
		m_cameraShake.Shake(_nTime, _nAmount);
	}
	#endregion

	/// <summary>
	/// None means no focus; any other value makes isCameraFocusing true and stops auto walk in
	/// Update.
	/// </summary>
	private CameraManager.FocusState m_focusSta;
	public GameObject m_pfocusFilterObj;

	private bool m_bAutoCameraOn = false;
	//카메라 기본 베이스 pos, rot 값
	private Vector3 m_basePos;
	private Quaternion m_baseRot;
	//게임 플레이 연출 관련
	private Vector3 m_LookAtPos;
	private Vector3 m_LookAtOffset;

	private bool m_bUpdateCamera = false;
	private bool m_bRealRaidCamemra = false;

	private bool m_bUserCameraRotate = false;
}
