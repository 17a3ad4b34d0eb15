/*
 * Shows one unit's portrait, HP gauge and death marker in the battle UI, and turns touches on it
 * into either a tap heal or a hero selection. set_InGameUnitIcon binds the unit and starts an
 * asynchronous sprite load, and the load callback reveals the icon. update_Hp then drives the
 * gauge and the die state. Start wires the touch handlers outside the real-raid init state; in
 * that state it only enlarges the player's own unit icon. TouchDown subscribes a per-input check
 * for a drag, and TouchRelease unsubscribes it and heals only if no drag was seen.
 */
using UnityEngine;

public class InGameLeftUnitIconObj : MonoBehaviour
{
	public tk2dSprite m_UnitIcon;
	public tk2dUIProgressBar m_HpGauge;
	public tk2dUIItem m_btn;
	private ComponentController m_pComponentCon;

	public GameObject m_DieObj;
	private bool m_bDie;

	private float m_fCurrentHp;
	private float m_fMaxHp;

	private string m_sImgName;
	private int iconSpriteID;

	public Transform m_selectMoveTrans;
	private bool m_bSelect;

	private Vector3 m_backPos;

	public GameObject m_TribeDebuffObj;

	public ComponentController con
	{
		get { return m_pComponentCon; }
	}

	private bool m_bMove;

	private Transform m_Trans;

	// Use this for initialization
	void Start()
	{

		m_Trans = transform;

		if (BattleManager.instance.battleState != BattleState.InitRealRaidBattle)
		{
			m_btn.OnDown += TouchDown;
			m_btn.OnRelease += TouchRelease;
		}
		else
		{
			// con is read here, so set_InGameUnitIcon must already have bound the unit before
			// Unity calls Start.
			if (con.netUnitKey == RaidManager.instance.MyUnitIndex)
			{
				setScale(DefineClass.gCri_Scale);
			}
		}

	}

	public void set_InGameUnitIcon(ComponentController _unitCon, bool _isInputOn)
	{
		m_pComponentCon = _unitCon;
		m_UnitIcon.gameObject.SetActive(false);
		// Integer division picks the sprite name, so an assetID of 1234 gives the sprite "123".
		iconSpriteID = con.get_UnitTable().assetID / 10;
		// The icon stays hidden until imageLoadComDel runs with the loaded collection name.
		m_sImgName = AssetManager.instance.LoadSpriteCollection(MoneyType.Mon, imageLoadComDel);

		// Current HP starts at max, so the gauge is only set from live HP in the Evdafen battle
		// state.
		m_fMaxHp = m_fCurrentHp = con.get_UnitData(StatType.MaxHp);

		if (BattleManager.instance.battleState == BattleState.InitEvdafenBattle)
		{
			m_fCurrentHp = con.get_UnitData(StatType.Hp);
			m_HpGauge.Value = m_fCurrentHp / m_fMaxHp;
		}

		set_Die(false);
	}

	void imageLoadComDel(string _imgName)
	{
		m_UnitIcon.gameObject.SetActive(true);
		AssetManager.instance.setAssetSprite(_imgName, m_UnitIcon, iconSpriteID.ToString());
		m_UnitIcon.transform.localScale = DefineClass.gUnitIconCirCleScale;
	}

	// 유닛이 피해당했을 때
	public bool update_Hp(float _hp)
	{
		// A non-positive HP is clamped to 0 and marks the unit dead. A positive HP that arrives
		// while the stored HP is exactly 0 revives it. With a max of 200, an HP of 50 sets the
		// gauge to 0.25.
		if (_hp <= 0f)
		{
			_hp = 0f;
			set_Die(true);
		}
		else if (m_fCurrentHp == 0f)
		{
			set_Die(false);
		}

		m_fCurrentHp = _hp;
		m_HpGauge.Value = m_fCurrentHp / m_fMaxHp;

		// Returns the die state after the update so the caller can react to a death.
		return m_bDie;
	}

	public void set_Die(bool _bDie)
	{
		m_bDie = _bDie;
		// While the unit is dead, the gauge fill is hidden and the death object is shown instead.
		m_HpGauge.slicedSpriteBar.gameObject.SetActive(!_bDie);
		m_DieObj.SetActive(_bDie);
	}

	public void Release()
	{
		// Clearing the name makes a second Release call do nothing.
		if (!string.IsNullOrEmpty(m_sImgName))
		{
			AssetManager.instance.ReleaseAsset(m_sImgName);
			m_sImgName = null;
		}
	}

	void setScale(Vector3 _nScale)
	{
		m_Trans.localScale = _nScale;
	}
	void TouchDown()
	{
		// Presses only count during the battle or story states and only for a living unit.
		bool isUITouchState = BattleManager.instance.isBattleState() || BattleManager.instance.battleState == BattleState.Story;
		if (!m_bDie && isUITouchState)
		{
			m_bMove = false;
			// The drag timer is stored on UIManager, so it is reset on each new press.
			UIManager.instance.touchMoveTime = 0.0f;
			tk2dUIManager.Instance.OnInputUpdate += TouchMoveUpdate;
			setScale(Vector3.one);
		}
	}

	void TouchRelease()
	{
		if (!m_bMove)
		{
			TouchTapHeal();
		}
		// Restores the resting scale after TouchDown set it to one.
		setScale(DefineClass.g0_8Vectro);
		tk2dUIManager.Instance.OnInputUpdate -= TouchMoveUpdate;
	}

	void TouchMoveUpdate()
	{
		// Once a drag has been detected, further input updates do nothing until the next press.
		if (!m_bMove)
		{
			float moveTouch = 0f;

			if (Input.touchCount > 0)
			{
				if (Input.touches[0].phase == TouchPhase.Moved)
				{
					UIManager.instance.touchMoveTime += Time.deltaTime;
					// A touch must keep moving for more than 0.2 s in total before its x delta
					// counts, and any non-moving phase resets the timer. The mouse path uses the
					// MouseX axis with no delay.
					if (UIManager.instance.touchMoveTime > 0.2f)
					{
						// 무조건 액션 방향으로 이동 반대방향이 (-)네
						moveTouch = -Input.touches[0].deltaPosition.x;
					}
				}
				else
				{
					UIManager.instance.touchMoveTime = 0.0f;
				}
			}
			else
			{
				moveTouch = -Input.GetAxis(TextData.MouseX);
			}

			// Any nonzero horizontal movement marks a drag and selects this hero, which also stops
			// the heal on release.
			if (moveTouch != 0)
			{
				m_bMove = true;
				BattleManager.instance.setUITouchSelectHero(con);
			}

		}
	}

	void TouchTapHeal()
	{
		// The tutorial step whose DelUpdateIndex is 35 allows the heal even when the unit is dead
		// or outside the battle state.
		if ((!m_bDie && BattleManager.instance.isBattleState()) ||
			(TutoManager.instance.IsPlay && TutoManager.instance.TutoNowData.DelUpdateIndex == 35))
		{
			TapManager.instance.set_TapHeal(con);
		}
	}

	public void set_selectHero(ComponentController _pCon)
	{
		bool isSelect = con == _pCon;
		// Only records whether this icon's unit is the selected one.
		if (m_bSelect != isSelect)
		{
			m_bSelect = isSelect;
		}
	}

	public void showTribeDebuff(bool bShow)
	{
		m_TribeDebuffObj.SetActive(bShow);
	}
}
