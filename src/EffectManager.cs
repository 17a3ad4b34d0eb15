/*
 * Builds effects from prefabs that getEffect loads through Resources and caches by path;
 * EffectPooling also loads through this cache. Effects handed back to callers are fresh instances
 * from make_Effect. Short-lived ones such as hit sparks, marks, touches and damage numbers come
 * from the pool, which this component's Update ticks every frame so timed releases fire.
 * attachUnitEffect is the shared step that places or parents an effect on a unit. The target arrow
 * and control mark are single objects made once, then shown, hidden or moved.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 전투와 화면의 이펙트를 Resources 에서 만들어 자리에 둔다.
/// 돌려주는 이펙트는 부른 쪽이 지우거나 프리팹의 ParticleControl 이 시간 뒤에 지운다.
/// 돌려주지 않는 피격, 터치, 데미지 숫자 같은 이펙트는 EffectPooling 으로 정해진 시간 뒤에 꺼서 다시 쓴다.
/// </summary>
public class EffectManager : MonoBehaviour
{
	// 탭 회복, 탭 공격 피격 이펙트 이름 (TextData.HitEffectPath)
	public static string Tap_Heal = "Tap_Heal";
	public static string Tap_fx = "Tap_fx";

	const float HitEffectTime = 1f;
	const float TouchEffectTime = 0.5f;
	const float MarkEffectTime = 1.5f;
	const float OrbMoveTime = 0.5f;

	static string[] DotEffectName = { "3_Poison", "3_Difaus", "3_Bleeding", "3_Fire" };

	private static EffectManager m_instance = null;
	/// <summary>
	/// The first access makes a GameObject kept across scene loads. Unity's null check also reports
	/// a destroyed object as null, so a new manager is made if the old one was destroyed.
	/// </summary>
	public static EffectManager instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("EffectManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<EffectManager>();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Holds prefabs only, never instances; clearing it drops the references but leaves existing
	/// instances alone.
	/// </summary>
	private Dictionary<string, Object> m_EffectDic = new Dictionary<string, Object>();
	private EffectPooling m_Pooling = new EffectPooling();

	/// <summary>
	/// Counter behind orderInLayer, reset to 0 by release_InGameEffect.
	/// </summary>
	private int m_nEffectShowCount = 0;

	private GameObject m_TargetArrow;
	private GameObject m_CtrTargetMark;

	void Update()
	{
		// Without this tick, pooled effects released with a time would never turn off and so could
		// never be handed out again.
		m_Pooling.Update(Time.deltaTime);
	}

	#region 공용
	// 이펙트 프리팹. 한 번 읽은 것은 들고 있는다.
	public Object getEffect(string _path)
	{
		Object prefab;
		// A path whose load returns null is not stored, so every later call for it tries
		// Resources.Load again.
		if (!m_EffectDic.TryGetValue(_path, out prefab))
		{
			prefab = Resources.Load(_path);
			if (prefab != null)
			{
				m_EffectDic.Add(_path, prefab);
			}
		}
		return prefab;
	}

	GameObject make_Effect(string _path)
	{
		if (string.IsNullOrEmpty(_path)) return null;

		Object prefab = getEffect(_path);
		if (prefab == null) return null;
		// The as cast gives null when the loaded asset is not a GameObject, and callers treat that
		// like a missing prefab.
		return Instantiate(prefab) as GameObject;
	}

	// 데미지 숫자 정렬 순서. 나중에 나온 것이 위에 그려진다.
	public int EffectShowCount
	{
		get { return m_nEffectShowCount; }
		set { m_nEffectShowCount = value; }
	}

	/// <summary>
	/// Every read raises the counter, so no two reads match: after a reset, the first read returns
	/// 1 + 5 = 6 and the next returns 7.
	/// </summary>
	public int orderInLayer
	{
		get
		{
			m_nEffectShowCount++;
			return m_nEffectShowCount + 5;
		}
	}

	// 전투 시작 때 자주 쓰는 이펙트를 미리 읽는다.
	public void load_InGameEffect()
	{
		// Only fills the prefab cache; no instances are made here.
		getEffect(TextData.HitEffectPath(false, null));
		getEffect(TextData.HitEffectPath(true, null));
		getEffect(DamageNumPath);
		getEffect(TextData.EtcEffectPath("StateImg"));
	}

	// 전투가 끝나면 이펙트를 모두 놓는다.
	public void release_InGameEffect()
	{
		// The pool clear destroys pooled instances. The arrow and mark are destroyed and nulled so
		// the next battle recreates them. The counter reset makes orderInLayer restart at 6.
		m_Pooling.Clear();
		m_EffectDic.Clear();
		if (m_TargetArrow != null) Destroy(m_TargetArrow);
		if (m_CtrTargetMark != null) Destroy(m_CtrTargetMark);
		m_TargetArrow = null;
		m_CtrTargetMark = null;
		m_nEffectShowCount = 0;
	}
	#endregion

	#region 유닛에 붙이기
	/// <summary>
	/// 유닛의 머리, 가운데, 발 밑에 붙인다. None 이면 유닛 자리에 두기만 한다.
	/// </summary>
	public void attachUnitEffect(GameObject _effect, ComponentController _con, UnitEffPos _pos)
	{
		// The effect is left untouched when there is no unit or unit transform.
		if (_effect == null || _con == null || _con.get_transform == null) return;

		Transform unitTr = _con.get_transform;
		Transform effTr = _effect.transform;
		switch (_pos)
		{
			// None only copies the position without parenting, so the effect does not follow the
			// unit.
			case UnitEffPos.None:
				effTr.position = unitTr.position;
				break;
			case UnitEffPos.Head:
				effTr.parent = unitTr;
				UnitEventHandler handler = _con.get_UnitEventHandler();
				// Prefers the HP bar's position and falls back to the unit's position plus
				// headPos.
				effTr.position = (handler != null && handler.hpBarTransform != null) ? handler.hpBarTransform.position : unitTr.position + _con.headPos;
				break;
			case UnitEffPos.Center:
				effTr.parent = unitTr;
				effTr.position = _con.get_UnitCenterPos();
				break;
			// Any other value, such as Bot or Ground, parents the effect at the unit's origin.
			default:
				effTr.parent = unitTr;
				effTr.localPosition = Vector3.zero;
				break;
		}
	}

	GameObject make_UnitEffect(string _path, ComponentController _con, UnitEffPos _pos)
	{
		GameObject obj = make_Effect(_path);
		// A null effect is passed on as it is; attachUnitEffect returns at once for it.
		attachUnitEffect(obj, _con, _pos);
		return obj;
	}

	// 스킬 커맨드 상태 이펙트 (TextData.StateEffectName). 이펙트가 없는 커맨드는 null.
	public GameObject make_SkCmdEffect(SkillCommandType _type, ComponentController _con)
	{
		return make_SkCmdEffect(_type, _con, UnitEffPos.Bot);
	}

	public GameObject make_SkCmdEffect(SkillCommandType _type, ComponentController _con, UnitEffPos _pos)
	{
		return make_UnitEffect(TextData.StateEffectPath(_type), _con, _pos);
	}

	public GameObject make_SkCmdEffect(SkillCommandType _type, Vector3 _pos)
	{
		GameObject obj = make_Effect(TextData.StateEffectPath(_type));
		if (obj != null) obj.transform.position = _pos;
		return obj;
	}

	public GameObject make_DotDamage(DotType _type, ComponentController _con, UnitEffPos _pos)
	{
		// The DotType value indexes the four names, so the enum order must match the array; a
		// value outside 0 to 3 throws.
		return make_UnitEffect(TextData.StateEffectPath(DotEffectName[(int)_type]), _con, _pos);
	}

	public GameObject make_BossReturnShield(ComponentController _con, UnitEffPos _pos)
	{
		return make_UnitEffect(TextData.StateEffectPath("Boss_Reflect"), _con, _pos);
	}

	public GameObject make_RaidBossAllShield(ComponentController _con)
	{
		return make_UnitEffect(TextData.StateEffectPath("Boss_AllShield"), _con, UnitEffPos.Bot);
	}

	// 광폭화: 발 밑 이펙트와 양손 이펙트
	public List<GameObject> addBerserkEffect(ComponentController _con)
	{
		// Holds only the parts actually made; a missing prefab or bone is skipped, and the caller
		// owns the returned objects.
		List<GameObject> list = new List<GameObject>();
		GameObject baseObj = make_SkCmdEffect(SkillCommandType.Berserk, _con, UnitEffPos.Ground);
		if (baseObj != null) list.Add(baseObj);

		string[] boneNames = { TextData.UnitLHandBoneName, TextData.UnitRHandBoneName };
		for (int i = 0; i < boneNames.Length; i++)
		{
			Transform bone = find_Child(_con.get_transform, boneNames[i]);
			if (bone == null) continue;

			GameObject handObj = make_Effect(TextData.BuffEffectPath("Berserk_Hand"));
			if (handObj == null) continue;
			handObj.transform.parent = bone;
			handObj.transform.localPosition = Vector3.zero;
			list.Add(handObj);
		}
		return list;
	}

	/// <summary>
	/// Depth-first search of the descendants in child order, returning the first name match;
	/// _parent itself is never compared.
	/// </summary>
	Transform find_Child(Transform _parent, string _name)
	{
		if (_parent == null) return null;
		foreach (Transform child in _parent)
		{
			if (child.name == _name) return child;
			Transform found = find_Child(child, _name);
			if (found != null) return found;
		}
		return null;
	}

	// 유닛 발 밑 그림자. 크기는 유닛 충돌 반경.
	public GameObject make_HeroUnitEffect(ComponentController _con, float _radius)
	{
		GameObject obj = make_UnitEffect(TextData.EtcEffectPath("HeroShadow"), _con, UnitEffPos.Ground);
		if (obj != null)
		{
			// The effect is already parented under the unit, so this scale is relative to the
			// unit's own scale.
			obj.transform.localScale = Vector3.one * _radius;
		}
		return obj;
	}

	public GameObject make_RunDust(ComponentController _con)
	{
		return make_UnitEffect(TextData.EtcEffectPath("RunDust"), _con, UnitEffPos.Ground);
	}

	public TimeBombControl get_TimeBombEffect(ComponentController _con)
	{
		GameObject obj = make_UnitEffect(TextData.EtcEffectPath("TimeBomb"), _con, UnitEffPos.Head);
		return obj == null ? null : obj.GetComponent<TimeBombControl>();
	}

	public TargetUnitLine make_TargetLine(ComponentController _con)
	{
		GameObject obj = make_UnitEffect(TextData.EtcEffectPath("TargetLine"), _con, UnitEffPos.Ground);
		return obj == null ? null : obj.GetComponent<TargetUnitLine>();
	}

	// 잠깐 보였다 꺼지는 유닛 이펙트
	void show_UnitMark(string _path, ComponentController _con, UnitEffPos _pos, float _time)
	{
		// Pooled objects are unparented before they turn off in EffectPooling.Update, so a mark
		// parented here leaves the unit's hierarchy once its time runs out.
		GameObject obj = m_Pooling.Get(_path);
		if (obj == null) return;
		attachUnitEffect(obj, _con, _pos);
		m_Pooling.Release(obj, _time);
	}

	// 적이 스킬을 쓰려 할 때
	public void make_EnemySkillOn(ComponentController _con)
	{
		show_UnitMark(TextData.EtcEffectPath("EnemySkillOn"), _con, UnitEffPos.Head, MarkEffectTime);
	}

	public void make_ExclamationMark(ComponentController _con)
	{
		show_UnitMark(TextData.EtcEffectPath("ExclamationMark"), _con, UnitEffPos.Head, MarkEffectTime);
	}

	public void make_MainSkEffect(ComponentController _con, UnitEffPos _pos)
	{
		show_UnitMark(TextData.EtcEffectPath("MainSkill"), _con, _pos, MarkEffectTime);
	}

	// 몬스터를 잡으면 나오는 구슬이 주인에게 날아간다.
	public void make_SkillCoolTimeOrb(Vector3 _pos, ComponentController _owner)
	{
		GameObject obj = m_Pooling.Get(TextData.EtcEffectPath("SkillCoolTimeOrb"));
		if (obj == null) return;
		obj.transform.position = _pos;
		if (_owner != null)
		{
			// The target is the owner's center at this moment, not followed afterwards. The
			// release uses the same OrbMoveTime, so the orb turns off as it arrives.
			TransManager.instance.Get(obj, false).position.set(_owner.get_UnitCenterPos(), OrbMoveTime);
		}
		m_Pooling.Release(obj, OrbMoveTime);
	}
	#endregion

	#region 준비 이펙트
	/// <summary>
	/// 공격, 스킬 준비 이펙트. StaticObj 는 그 자리에 남고, BipadChildren 은 내 뼈(없으면 나)에,
	/// Special 은 내 공격 대상에 붙는다.
	/// </summary>
	public GameObject makeUnitReadyEffect(ComponentController _con, Transform _owner, ReadyEffectType _type, string _name, Transform _pos)
	{
		if (_type == ReadyEffectType.None || string.IsNullOrEmpty(_name)) return null;

		GameObject obj = make_Effect(TextData.ReadyEffectPath(_name));
		if (obj == null) return null;

		Transform effTr = obj.transform;
		// _owner is the fallback when no position transform is given.
		Transform baseTr = (_pos != null) ? _pos : _owner;
		switch (_type)
		{
			case ReadyEffectType.StaticObj:
				// StaticObj is not parented; it copies the base position and the owner's rotation
				// once.
				effTr.position = baseTr.position;
				effTr.rotation = _owner.rotation;
				break;
			case ReadyEffectType.BipadChildren:
				effTr.parent = baseTr;
				effTr.localPosition = Vector3.zero;
				effTr.localRotation = Quaternion.identity;
				break;
			case ReadyEffectType.Special:
				ComponentController target = (_con != null) ? _con.get_TargetUnit() : null;
				// With no attacker or no target, the effect attaches to baseTr as BipadChildren
				// does.
				effTr.parent = (target != null) ? target.get_transform : baseTr;
				effTr.localPosition = Vector3.zero;
				effTr.localRotation = Quaternion.identity;
				break;
		}
		return obj;
	}

	// 공격 속도가 빨라지면 이펙트도 그만큼 빨리 끝난다.
	public void reset_ReadyEffectTime(GameObject _effect, float _speedRatio)
	{
		// Only positive destroy times are scaled, and a ratio of zero or less changes nothing; for
		// example, 2 s at ratio 2 becomes 1 s.
		if (_effect == null || _speedRatio <= 0f) return;

		ParticleControl[] controls = _effect.GetComponentsInChildren<ParticleControl>();
		for (int i = 0; i < controls.Length; i++)
		{
			if (controls[i].m_nDestroyTime > 0f)
			{
				controls[i].m_nDestroyTime /= _speedRatio;
			}
		}
	}
	#endregion

	#region 피격, 데미지 숫자
	const string DamageNumPath = "Effect/Damage/DamageNum";

	public void set_UnitHitEffect(Vector3 _effPos, Vector3 _textPos, Quaternion _rot, bool _bHero, int _damage, bool _bCri, string _effType, bool _bRaidBoss)
	{
		show_HitEffect(TextData.HitEffectPath(_bCri, _effType), _effPos, _rot);
		// 영웅이 맞은 데미지는 몬스터 색, 영웅이 준 데미지는 유저 색
		showHitDamageEffect(_textPos, _bCri, _damage, !_bHero, false, _bRaidBoss);
	}

	public void set_TownUnitHitEffect(Vector3 _effPos, Quaternion _rot)
	{
		show_HitEffect(TextData.HitEffectPath(false, null), _effPos, _rot);
	}

	public void set_FreeCompnayMonHItEffect(Vector3 _effPos, Vector3 _textPos, Quaternion _rot, int _damage, bool _bCri)
	{
		show_HitEffect(TextData.HitEffectPath(_bCri, null), _effPos, _rot);

		GameObject obj = m_Pooling.Get(DamageNumPath);
		if (obj == null) return;
		obj.GetComponent<DamageNumControl>().set_FreeCompanyDamageNum(_textPos, _bCri, _damage);
	}

	void show_HitEffect(string _path, Vector3 _pos, Quaternion _rot)
	{
		GameObject obj = m_Pooling.Get(_path);
		if (obj == null) return;
		obj.transform.position = _pos;
		obj.transform.rotation = _rot;
		// Hit sparks return to the pool after HitEffectTime (1 s).
		m_Pooling.Release(obj, HitEffectTime);
	}

	// 데미지/회복 숫자. 숫자는 0.5초 뒤 스스로 꺼지고 다시 쓰인다.
	public void showHitDamageEffect(Vector3 _pos, bool _bCri, int _num, bool _bUserDamage, bool _bHeal, bool _bRaidBoss)
	{
		// Not handed to Release: Get reuses only inactive objects, so the number can be taken
		// again once its DamageNumControl switches it off.
		GameObject obj = m_Pooling.Get(DamageNumPath);
		if (obj == null) return;
		obj.GetComponent<DamageNumControl>().set_DamageNum(_pos, _bCri, _num, _bUserDamage, _bHeal, _bRaidBoss);
	}

	// 회피, 빗나감, 면역 같은 상태 글자
	public void set_StateImgEffect(Transform _tr, StateTextType _type, TeamType _teamType)
	{
		GameObject obj = m_Pooling.Get(TextData.EtcEffectPath("StateImg"));
		if (obj == null) return;

		obj.transform.position = _tr.position;
		obj.GetComponent<tk2dSprite>().SetSprite(TextData.getSpriteName(TextData.StateText, (int)_type));
		// Pooled objects have no parent here, so the local position equals the world position and
		// the text rises from where it was placed.
		TransAni.position(obj).set(obj.transform.localPosition + DefineClass.gDamageUpPos, MarkEffectTime);
		m_Pooling.Release(obj, MarkEffectTime);
	}
	#endregion

	#region 터치, 목표 표시
	public void showTocuchEffect(Vector3 _pos)
	{
		GameObject obj = m_Pooling.Get(TextData.UIEffectPath("Touch"));
		if (obj == null) return;
		obj.transform.position = _pos;
		// The layer is set on every show, because a reused object keeps whatever layer it had.
		UtilMain.ChangeLayersRecursively(obj.transform, TextData.GUILayer);
		m_Pooling.Release(obj, TouchEffectTime);
	}

	// 유닛 이동 지점 표시
	public void addMoveTouchEffect(Vector3 _pos)
	{
		GameObject obj = m_Pooling.Get(TextData.EtcEffectPath("MoveTouch"));
		if (obj == null) return;
		obj.transform.position = _pos;
		m_Pooling.Release(obj, HitEffectTime);
	}

	// 탭 공격 목표 화살표. null 이면 숨긴다.
	public void set_TargetArrow(ComponentController _target)
	{
		if (_target == null)
		{
			if (m_TargetArrow != null) m_TargetArrow.SetActive(false);
			return;
		}

		// Made once and then only hidden or moved. Destroying the target also destroys the
		// parented arrow; Unity then reports it as null, so it is remade on the next call.
		if (m_TargetArrow == null)
		{
			m_TargetArrow = make_Effect(TextData.EtcEffectPath("TargetArrow"));
			if (m_TargetArrow == null) return;
		}
		m_TargetArrow.SetActive(true);
		attachUnitEffect(m_TargetArrow, _target, UnitEffPos.Head);
	}

	public void set_TouchTargetArrowAni()
	{
		if (m_TargetArrow != null && m_TargetArrow.activeSelf)
		{
			// Plays only while the arrow is shown.
			PunchScale.Do(m_TargetArrow, Vector3.one * 0.5f, 0.3f, 0f, null, null);
		}
	}

	// 조종 중인 유닛 표시. null 이면 숨긴다.
	public void make_ctrTargetMark(ComponentController _target)
	{
		if (_target == null)
		{
			if (m_CtrTargetMark != null) m_CtrTargetMark.SetActive(false);
			return;
		}

		if (m_CtrTargetMark == null)
		{
			m_CtrTargetMark = make_Effect(TextData.EtcEffectPath("CtrTargetMark"));
			if (m_CtrTargetMark == null) return;
		}
		m_CtrTargetMark.SetActive(true);
		attachUnitEffect(m_CtrTargetMark, _target, UnitEffPos.Ground);
	}
	#endregion

	#region UI
	/// <summary>
	/// UI 이펙트 (TextData.UIEffectPath). 부모가 있으면 그 아래 로컬 위치, 레이어도 부모를 따른다. 없으면 월드 위치.
	/// </summary>
	public GameObject addUIOneShotEffect(string _name, Transform _parent, Vector3 _pos)
	{
		GameObject obj = make_Effect(TextData.UIEffectPath(_name));
		if (obj == null) return null;

		if (_parent != null)
		{
			obj.transform.parent = _parent;
			obj.transform.localPosition = _pos;
			// The effect and its children take the parent's layer so they draw with the rest of
			// that UI.
			UtilMain.ChangeLayersRecursively(obj.transform, _parent.gameObject.layer);
		}
		else
		{
			obj.transform.position = _pos;
		}
		return obj;
	}

	// 경로를 다 주는 이펙트를 월드 위치에
	public GameObject addUIOneShotEffect(string _path, Vector3 _pos)
	{
		GameObject obj = make_Effect(_path);
		if (obj != null) obj.transform.position = _pos;
		return obj;
	}

	public AutoScrollText AutoScrollText(Transform _parent, Vector3 _pos, string _text, int _size, Color _topColor, Color _botColor,
	                                     EasyFontTextMesh.TEXT_ANCHOR _anchor, bool _outLine)
	{
		// Fills in a 0.5 black outline, a speed of 0 on x and 100 on y, a 1 s life and hide set to
		// true.
		return AutoScrollText(_parent, _pos, _text, _size, _topColor, _botColor, _anchor, _outLine, 0.5f, Color.black, 0f, 100f, 1f, true);
	}

	/// <summary>
	/// 위로 흘러가며 사라지는 글자. _time 초 뒤에 스스로 지워진다.
	/// </summary>
	public AutoScrollText AutoScrollText(Transform _parent, Vector3 _pos, string _text, int _size, Color _topColor, Color _botColor,
	                                     EasyFontTextMesh.TEXT_ANCHOR _anchor, bool _outLine, float _outLineWidth, Color _outLineColor,
	                                     float _xSpeed, float _ySpeed, float _time, bool _hide)
	{
		GameObject obj = addUIOneShotEffect("AutoScrollText", _parent, _pos);
		if (obj == null) return null;

		// Expects the AutoScrollText prefab to carry an AutoScrollText component.
		AutoScrollText scrollText = obj.GetComponent<AutoScrollText>();
		scrollText.setAutoScrollText(_text, _size, _topColor, _botColor, _anchor, _outLine, _outLineWidth, _outLineColor, _xSpeed, _ySpeed, _time, _hide);
		return scrollText;
	}
	#endregion
}
