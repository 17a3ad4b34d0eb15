/*
 * Shows a floating damage or heal number that faces the camera, rises, fades and then deactivates
 * itself. A set_ method calls Init to restart the timer, then chooses scale and colour, starts the
 * scale and rise tweens and sets the sorting order. LateUpdate then runs the fade and switches the
 * object off at half a second. Because the object is only deactivated, it can be set up again, and
 * Init caches the camera transform just once.
 */
using UnityEngine;

public class DamageNumControl : MonoBehaviour {
	private const float m_fEndTime = 0.5f;
	const float m_fAlphaStartTime = 0.2f;
	const float m_fFontScale = 1.2f;
	const float m_fMoveWaitTime = 0f;
	const float m_fPunchTime = 0.3f;
	
	/// <summary>
	/// Extra scale multiplier for numbers whose _bUserDamage flag is false.
	/// </summary>
	static float monsterTextSacle = 1.1f;
	
	public tk2dTextMesh m_DamageTextMesh;
	public tk2dSprite m_CriSprite;
	
	Transform cameraTransform;
	
	bool m_bRun;												// 동작중 인가
	
	Vector3 m_pos;
	
	float m_fRunTime;
	
	Transform m_Trans;
	
	bool m_bInit;
	
	private Vector3 movePos;
	private Vector3 startPos;
	private Color m_OriColor;
	
	private Color m_AlphaColor;
	
	private float m_fAlphaEffectValue;
	private bool m_bCri;

	void Init () {
		if(!m_bInit) {
			cameraTransform = Camera.main.transform;
			m_Trans = transform;
			
			m_bInit = true;
		}
		
		// This sorting order is replaced by the orderinLayer call at the end of each set_ method.
		m_DamageTextMesh.SortingOrder = EffectManager.instance.EffectShowCount + 5;
		m_CriSprite.SortingOrder = EffectManager.instance.EffectShowCount + 5;
		
		m_Trans.localScale = Vector3.one;

		m_bRun = true;
		
		m_fRunTime = 0f;
	}
	
	void LateUpdate () {
		
		if(m_bRun) {
			m_Trans.rotation = cameraTransform.rotation;
		
			m_fRunTime += Time.deltaTime;
			if(!Main.instance.isLowModeOption) {
				if(m_fRunTime >= m_fAlphaStartTime) {
					// The fade runs from 0.2 s to 0.5 s. At 0.35 s the factor is (0.35 - 0.2) /
					// 0.3 = 0.5, which is half transparent. Color.Lerp clamps the factor, and low
					// mode skips the fade entirely.
					m_fAlphaEffectValue = (m_fRunTime - m_fAlphaStartTime) / m_fPunchTime;
					m_DamageTextMesh.color = Color.Lerp(m_OriColor, m_AlphaColor, m_fAlphaEffectValue);
					if(m_bCri) {
						m_CriSprite.color = Color.Lerp(m_OriColor, m_AlphaColor, m_fAlphaEffectValue);
					}
				}
			}
			
			// This is the same value as m_fEndTime, and it is when both the fade and the rise
			// tween finish.
			if(m_fRunTime >= 0.5f) {
				gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// 자유 길드 데미지 설정
	/// <param name="_pos">위치</param>
	/// <param name="_bCri">크리티컬 여부</param>
	/// <param name="_damage">데미지</param>
	/// </summary>
	public void set_FreeCompanyDamageNum (Vector3 _pos, bool _bCri, int _damage) {
		gameObject.SetActive(true);
		
		transform.localPosition = Vector3.zero;
		transform.position = _pos;
		
		Init();

		m_bCri = _bCri;
		m_CriSprite.gameObject.SetActive(_bCri);

		if(_bCri) {
			m_Trans.localScale = DefineClass.gFreeCompanyCri;
		} else {
			m_Trans.localScale = DefineClass.gFreeCompnayNormal;
		}
		m_Trans.localScale *= m_fFontScale;

		// temp Color
		m_OriColor = _bCri ? Color.red : DefineClass.gNormalDamageColor;
		m_AlphaColor = new Color(m_OriColor.r, m_OriColor.g, m_OriColor.b, 0f);
		
		m_DamageTextMesh.color = m_OriColor;
		m_CriSprite.color = m_OriColor;
		
		m_DamageTextMesh.text = _damage.ToString();
		
		// The number starts 21 units above the given point and 1 unit lower on z, with up to 2
		// units of random sideways jitter that spreads repeated hits apart.
		m_pos = m_Trans.position + new Vector3(0f,21f,-1f);
		m_pos.x += Random.Range(-2f, 2f);
		m_Trans.position = m_pos;

		PunchScale.Do(gameObject, m_Trans.localScale * 2f, 0.5f, 0f, null, null);
		
		TransAni.position(m_Trans.gameObject).set(m_pos + DefineClass.gDamageUpPos, 0.5f, new EasingFunction(TransType.linear), 0f);
		
		orderinLayer(EffectManager.instance.orderInLayer);
	}

	/// <summary>
	/// 데미지 설정
	/// </summary>
	/// <param name="_bCri">크리티컬 여부</param>
	/// <param name="num">데이지</param>
	/// <param name="_bUserDamage">유저 데미지 여부</param>
	/// <param name="_bHeal">힐 여부</param>
	public void set_DamageNum (bool _bCri, int num, bool _bUserDamage, bool _bHeal, bool isRaidBoss) {
		Init();
		
		m_bCri = _bCri;
		m_CriSprite.gameObject.SetActive(_bCri);

		// A crit always uses the crit scale. Otherwise the size steps by value: 10 or less, 100 or
		// less, else one. Non-user numbers are then multiplied by 1.1, raid-boss numbers by a
		// further 1.5, and every number by 1.2. For example, a non-crit 500 on a raid boss gives 1
		// × 1.1 × 1.5 × 1.2 = 1.98.
		if(_bCri) {
			m_Trans.localScale = DefineClass.gCri_Scale;
		}
		else if (num <= 10) {
			m_Trans.localScale = DefineClass.gUnder10_Scale;
		}
		else if (num <= 100) {
			m_Trans.localScale = DefineClass.gUnder100_Scale;
		}
		else {
			m_Trans.localScale = Vector3.one;
		}

		if(!_bUserDamage) {
			m_Trans.localScale *= monsterTextSacle;

			if(isRaidBoss) {
				m_Trans.localScale *= 1.5f;
			}
		}
		
		m_Trans.localScale *= m_fFontScale;
		
		// The heal colour takes priority. Non-user numbers are red on a crit or the normal damage
		// colour otherwise, and user numbers are yellow. m_AlphaColor is the same colour at zero
		// alpha and is the fade target.
		if ( _bHeal ) {
			m_OriColor = DefineClass.gHealColor;
			m_AlphaColor = new Color(DefineClass.gHealColor.r, DefineClass.gHealColor.g, DefineClass.gHealColor.b, 0f);
			
			m_DamageTextMesh.color = DefineClass.gHealColor;
			m_CriSprite.color = DefineClass.gHealColor;
		}
		else if(!_bUserDamage) {
			m_OriColor = _bCri ? Color.red : DefineClass.gNormalDamageColor;
			m_AlphaColor = new Color(m_OriColor.r, m_OriColor.g, m_OriColor.b, 0f);
			
			m_DamageTextMesh.color = m_OriColor;
			m_CriSprite.color = m_OriColor;
		}
		else {
			m_OriColor = Color.yellow;
			m_AlphaColor = new Color(Color.yellow.r, Color.yellow.g, Color.yellow.b, 0f);
			
			m_DamageTextMesh.color = Color.yellow;
			m_CriSprite.color = Color.yellow;
		}
		
		m_DamageTextMesh.text = num.ToString();

		m_pos = m_Trans.position;

		Vector3 nowScale = m_Trans.localScale;
		// The number jumps to 2.2 times its size over 0.1 s. A second tween starting 0.12 s later
		// shrinks it back to the chosen scale over m_fPunchTime.
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, nowScale, nowScale * 2.2f, EZAnimation.linear, 0.1f, 0.0f, null, null);
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, m_Trans.localScale, nowScale * 1.0f, EZAnimation.linear, m_fPunchTime, 0.12f, null, null);

		TransAni.position(m_Trans.gameObject).set(m_pos + DefineClass.gDamageUpPos, 0.5f, new EasingFunction(TransType.linear), 0f);
		
		
		orderinLayer(EffectManager.instance.orderInLayer);
	}

	void orderinLayer(int nOrderNum)
	{
		m_DamageTextMesh.SortingOrder = nOrderNum;
		m_CriSprite.SortingOrder = nOrderNum;
	}

	/// <summary>
	/// This overload reactivates and positions the object before setting it up. The shorter
	/// overload keeps the current position and active state.
	/// </summary>
	public void set_DamageNum (Vector3 pos ,bool _bCri, int num, bool _bUserDamage, bool _bHeal, bool _isRaidBoss) {
		gameObject.SetActive(true);
		transform.position = pos;
		
		set_DamageNum(_bCri, num, _bUserDamage, _bHeal, _isRaidBoss);
	}

}
