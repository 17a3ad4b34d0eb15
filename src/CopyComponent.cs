/*
 * Marks a unit as a temporary copy of an owner unit. init swaps its texture for the illusion
 * texture. Update holds the copy in Init until the battle manager reports battle state. It then
 * counts the run time down and kills the unit when the time runs out or the owner reaches
 * TombStone. InitRound also kills the copy and ends the component.
 */
using UnityEngine;

public class CopyComponent : ComponentBase {

	private float m_nRunTime;
	private ComponentController m_pOwner;

	public CopyComponent( ComponentController _con, ComponentController _pOwner, float _nRunTime ) : base(_con)
	{
		m_nRunTime = _nRunTime;
		m_pOwner = _pOwner;
	}

	public override void init()
	{
		comType = ComponentType.CopyComponent;
		m_State = CompState.Init;

        // If the texture cannot be loaded, the unit keeps its current texture and the component
        // still runs.
        Texture _Tex = Resources.Load("Shaders/Shader_Illusion") as Texture;

        if (_Tex != null)
            UtilMain.ChangeMaterialTexture(controller.get_Obj(), TextData.UnitTexChangeName, _Tex);
	}

	public override void InitRound()
	{
		controller.set_UnitDie();
		m_State = CompState.End;
	}

	public override void pauseUnit(bool isPause)
	{
		if(isPause)
		{
			m_pauseState = m_State;
			m_State = CompState.Pause;
		}else
		{
			m_State = m_pauseState;
		}
	}

	public override void Update ()
	{
		switch(m_State)
		{
		// Time does not pass for the copy until battle state begins.
		case CompState.Init:
			if(BattleManager.instance.isBattleState())
				m_State = CompState.Run;
			break;

		case CompState.Run:
			m_nRunTime -= Time.deltaTime;
			// Either the timer reaching zero or the owner falling to TombStone kills the copy
			// through InitRound.
			if(m_nRunTime <= 0 || m_pOwner.get_AIState() == AIState.TombStone)
				InitRound();
			break;
		}

	}

	public override void destroy()
	{
		// nothing
	}
}
