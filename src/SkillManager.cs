/*
 * Spawns skill effect objects for units and tracks those with a BaseSkillControl alongside ready
 * particles, so both groups can be paused or destroyed together. Effects are found through
 * EffectManager by a path built from SkillPathFormat, then placed according to the attack's spawn
 * type. Round-start buff skills are not spawned; they are delivered as skill events to unit
 * controllers. The instance assigns itself in Awake and survives scene loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class SkillManager : MonoBehaviour
{
    #region SingleTon

    private static SkillManager skillMain = null;
    public static SkillManager instance
    {
        get
        {
            if (skillMain == null)
            {
                skillMain = FindObjectOfType(typeof(SkillManager)) as SkillManager;
            }
            return skillMain;
        }
    }

    public void OnApplicationQuit()
    {
        skillMain = null;
    }
    #endregion

    /// <summary>
    /// Skill controls spawned by runUnitSkill and makeLinkSkill. pauseSkillControl and
    /// remove_SkillList act on these and on m_aReadyList.
    /// </summary>
    private List<BaseSkillControl> m_aSkillList;
    private List<ParticleControl> m_aReadyList = new List<ParticleControl>();

    /// <summary>
    /// Parent for spawned effects unless the spawn type is BipadChildren.
    /// </summary>
    private Transform m_Trans;
    private Vector3 tmpSkPos;

    public string SkillPathFormat = "Effect/UnitSkill/{0}";
    public StringBuilder SkillPathBuilder = new StringBuilder(32);

    protected bool m_bAwake;
    void Awake()
    {
        // Guard so a repeated Awake does not reset the list or the cached transform.
        if (m_bAwake)
            return;

        m_bAwake = true;

        skillMain = this;

        m_aSkillList = new List<BaseSkillControl>();
        m_Trans = transform;

        DontDestroyOnLoad(this);
    }

    #region BaseSkill 관리
    /// <summary>
    /// Only stops tracking the control; its GameObject is not destroyed here.
    /// </summary>
    public void remove_SkillList(BaseSkillControl _pCont)
    {
        if (m_aSkillList.Contains(_pCont))
        {
            m_aSkillList.Remove(_pCont);
        }
    }

    /// <summary>
    /// Destroys every tracked skill object not already flagged as destroyed, then destroys all
    /// ready particles, leaving both lists empty.
    /// </summary>
    public void remove_SkillList()
    {
        for (int ii = 0; ii < m_aSkillList.Count; ++ii)
        {
            if (m_aSkillList[ii].isDestroy == false && m_aSkillList[ii] != null &&
                m_aSkillList[ii].gameObject != null)
            {
                Destroy(m_aSkillList[ii].gameObject);
            }
        }
        m_aSkillList.Clear();

        remove_ReadyList();
    }

    /// <summary>
    /// Ready particles are paused together with skills and destroyed by remove_SkillList.
    /// </summary>
    public void addReadyParticle(ParticleControl _pCont)
    {
        m_aReadyList.Add(_pCont);
    }

    public void removeReadyParticle(ParticleControl _pCont)
    {
        if (m_aReadyList.Contains(_pCont))
            m_aReadyList.Remove(_pCont);
    }

    private void remove_ReadyList()
    {
        for (int ii = 0; ii < m_aReadyList.Count; ++ii)
        {
            Destroy(m_aReadyList[ii].gameObject);
        }
        m_aReadyList.Clear();
    }
    #endregion BaseSkill 관리

    public void pauseSkillControl(bool bPause)
    {
        for (int ii = 0; ii < m_aSkillList.Count; ++ii)
        {
            m_aSkillList[ii].Pause(bPause);
        }

        for (int ii = 0; ii < m_aReadyList.Count; ++ii)
        {
            m_aReadyList[ii].Pause(bPause);
        }
    }

    #region 유닛 스킬 제어
    // 이펙트 경로 만들기
    public UnityEngine.Object makeSkillEffectPath(string _sResPath)
    {
        UnityEngine.Object _pObject = null;
        // The shared builder is cleared and refilled on each call, so "Fire" becomes
        // "Effect/UnitSkill/Fire". A null or empty name returns null without calling
        // EffectManager.
        if (string.IsNullOrEmpty(_sResPath) == false)
        {
            SkillPathBuilder.Remove(0, SkillPathBuilder.Length);
            SkillPathBuilder.AppendFormat(SkillPathFormat, _sResPath);
            _pObject = EffectManager.instance.getEffect(SkillPathBuilder.ToString());
        }
        return _pObject;
    }

    // ATK 스킬 발동
    public BaseSkillControl runUnitSkill(AttackData _pAtkData, UnitSkillCmdData _pData)
    {
        // Returns null when _pData is null or no effect is found for the attack's effect name.
        // Otherwise the spawned control is initialised with _pData and tracked.
        string _sEffectPath = _pAtkData.attackEffectName;
        if (_pData != null)
        {
            // 이펙트 가져오기
            UnityEngine.Object _pObject = makeSkillEffectPath(_sEffectPath);
            if (_pObject != null)
            {
                // Spawns at the attack's spawn transform for MyPos and at the caster otherwise,
                // always with the caster's rotation; the switch below may then move or reparent
                // the effect.
                tmpSkPos = (_pAtkData.atk_spawnPosType == PosType.MyPos) ? _pAtkData.atk_spwanPos.position : _pData.con.get_Pos();
                GameObject _pSkillObj = Instantiate(_pObject, tmpSkPos, _pData.con.get_transform.rotation) as GameObject;
                Transform _pSkillTrans = _pSkillObj.transform;

                Vector3 _pVec = Vector3.zero;
                switch (_pAtkData.atk_spawnPosType)
                {
                    case PosType.MyPos:
                        _pSkillTrans.parent = m_Trans;
                        break;
                    case PosType.TargetPos:
                    case PosType.TargetCenter:
                        // Fallback point 20 units in front of the caster, used when there is no
                        // target. With a target, TargetPos uses the target's position and
                        // TargetCenter uses its center.
                        _pVec = _pData.con.get_Pos() + _pData.con.get_transform.forward * 20f;

                        if (_pData.con.get_TargetUnit() != null)
                        {
                            if (_pAtkData.atk_spawnPosType == PosType.TargetPos)
                            {
                                _pVec = _pData.con.get_TargetUnit().get_Pos();
                            }
                            else
                            {
                                _pVec = _pData.con.get_TargetUnit().get_UnitCenterPos();
                            }
                        }

                        _pSkillTrans.position = _pVec;
                        _pSkillTrans.parent = m_Trans;
                        break;
                    case PosType.TargetFront:
                        // With a target, the effect sits one target radius along the target's
                        // forward from the target's position. A target at the origin facing +Z
                        // with radius 2 gives (0, 0, 2).
                        _pVec = _pData.con.get_Pos() + _pData.con.get_transform.forward * 20f;
                        if (_pData.con.get_TargetUnit() != null)
                        {
                            _pVec = _pData.con.get_TargetUnit().get_Pos() +
                                 (_pData.con.get_TargetUnit().get_transform.forward * _pData.con.get_TargetUnit().get_Radius());
                        }

                        _pSkillTrans.position = _pVec;
                        _pSkillTrans.parent = m_Trans;
                        break;
                    case PosType.BipadChildren:
                        // Attached to the spawn transform and zeroed locally, so the effect
                        // follows that transform.
                        _pSkillTrans.parent = _pAtkData.atk_spwanPos;
                        _pSkillTrans.localPosition = Vector3.zero;
                        break;

                }

                // The effect prefab must carry a BaseSkillControl; tracking it lets pause and
                // cleanup reach it.
                BaseSkillControl _pSkillControl = _pSkillObj.GetComponent<BaseSkillControl>();
                _pSkillControl.InitSkill(_pData);
                m_aSkillList.Add(_pSkillControl);
                return _pSkillControl;
            }
        }

        return null;
    }

    /// <summary>
    /// Spawns a visual-only link effect. It is parented under this manager but not tracked, so
    /// pauseSkillControl and remove_SkillList do not reach it.
    /// </summary>
    public void makeLinkViewSkill(string _sLinkSkillPath, Vector3 _pos, Quaternion _quat)
    {
        UnityEngine.Object _pObject = makeSkillEffectPath(_sLinkSkillPath);
        if (_pObject != null)
        {
            GameObject _pSkillObj = Instantiate(_pObject, _pos, _quat) as GameObject;
            _pSkillObj.transform.parent = m_Trans;
        }
    }

    /// <summary>
    /// Spawns the same way as makeLinkViewSkill, but the control is initialised with _pData and
    /// tracked like the controls from runUnitSkill.
    /// </summary>
    public void makeLinkSkill(string _sLinkSkillPath, Vector3 _pos, UnitSkillCmdData _pData, Quaternion _quat)
    {
        UnityEngine.Object _pObject = makeSkillEffectPath(_sLinkSkillPath);
        if (_pObject != null)
        {
            GameObject _pSkillObj = Instantiate(_pObject, _pos, _quat) as GameObject;
            _pSkillObj.transform.parent = m_Trans;

            BaseSkillControl _pSkillControl = _pSkillObj.GetComponent<BaseSkillControl>();
            _pSkillControl.InitSkill(_pData);
            m_aSkillList.Add(_pSkillControl);
        }
    }
    #endregion
    #region TargetBuff 관리
    public void runRoundStartBuffSkill(UnitSkillCmdData _pUnitSkillData)
    {
        // Only the first skill entry decides targeting. Target conditions other than All and
        // CurrentTarget add no event.
        UnitSkillData _pSkill = _pUnitSkillData.unitSkillDataList[0];
        if (_pSkill == null)
        {
            return;
        }


        switch (_pSkill.targetCondi)
        {
            case SkillTargetCondi.All:
                {
                    List<ComponentController> _cList = UnitManager.instance.get_SkillSendTeamList(_pUnitSkillData.m_bHeroSkill, _pSkill.target);
                    for (int jj = 0; jj < _cList.Count; ++jj)
                    {
                        _cList[jj].get_UnitEventHandler().addSkillEvent(_pUnitSkillData, 0);
                    }
                }
                break;
            case SkillTargetCondi.CurrentTarget:
                {
                    // MyTeam skills land on the caster; any other target type goes to the caster's
                    // current target, and a missing target is only logged.
                    ComponentController _pTarget = _pUnitSkillData.con;
                    if (_pSkill.target != SkillTarget.MyTeam)
                    {
                        _pTarget = _pUnitSkillData.m_target;
                    }

                    if (_pTarget == null)
                    {
                        Debug.LogError("_pTarget == null:" + _pSkill.tableID);
                    }
                    else
                    {
                        _pTarget.get_UnitEventHandler().addSkillEvent(_pUnitSkillData, 0);
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Maps a skill target to a unit tag relative to the caster's side. On a hero skill, MyTeam
    /// gives HERO, and EnemyTeam or any other value gives MONSTER; monster skills get the reverse.
    /// </summary>
    public string get_TargetTagName(SkillTarget _target, bool _bHeroSkill)
    {
        switch (_target)
        {
            case SkillTarget.MyTeam:
                if (_bHeroSkill)
                    return TextData.HERO;
                else
                    return TextData.MONSTER;
            case SkillTarget.EnemyTeam:
            default:
                if (_bHeroSkill)
                    return TextData.MONSTER;
                else
                    return TextData.HERO;
        }
    }
}
