/*
 * Abstract base for the per-unit components owned by a ComponentController. It stores the owner,
 * copies the owner's unique ID once, and holds a lifecycle state that subclasses set. Subclasses
 * must implement Update, init, destroy and InitRound. Every other query or command has a neutral
 * default, such as zero, null, false or None, so a subclass overrides only what it supports.
 */
using UnityEngine;

public abstract class ComponentBase 
{
	ComponentController m_Controller;
	ComponentType m_ComponentType;

	protected CompState m_State;
	protected CompState m_pauseState;

	protected enum CompState
	{
		Init,
		Run,
		Pause,
		End,
	}

	int m_nUniqueID;

	public ComponentBase(ComponentController control )
	{
		m_Controller = control;
		// The ID is read once here, so control must be non-null, and later changes to the
		// controller's ID are not reflected.
		m_nUniqueID = m_Controller.get_UniqueID();
	}

	public int uniqueID
	{
		get { return m_nUniqueID; }
	}

	public ComponentController controller
	{
		get { return m_Controller; }
	}

	public ComponentType comType
	{
		get { return m_ComponentType; }
		set { m_ComponentType = value; }
	}

	public abstract void Update();

	public abstract void init();

	public abstract void destroy();

	public abstract void InitRound();

	public virtual void cleanUnit(){}

	public virtual void pauseUnit(bool bPause){}

	public virtual void CheckDataValidation(){}

	public virtual float get_UnitData(StatType _type){ return 0.0f; }

	public virtual float get_OriData(StatType _type){ return 0.0f; }

	public virtual float get_SkillCoolGaugeValue(){ return 0.0f; }
	
	public virtual SubDamageData get_SubDamageData(){ return null; }

	public virtual bool check_AvailableMove(){ return false;  }
	
	public virtual AIState get_AIState(){ return AIState.None; }

	public virtual AniState get_AniState(){ return AniState.None; }

	public virtual void set_Animation(AniState state){}

	public virtual ComponentController get_TargetUnit(){ return null; }
	
	public virtual float get_SkillCoolTime(bool bMax){ return 0.0f; }

	public virtual float get_SkillCoolTimeGaugeValue(){ return 0.0f; }

	public virtual UnitData get_UnitData(){ return null; }
	
	public virtual void set_Move(Vector3 _targetPos,float _nMoveSpeed) {}

	public virtual void stop_Move() {}
}
