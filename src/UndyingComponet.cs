/*
 * Keeps a unit in an undying state with its own shader and its skills blocked. The timer runs down
 * only during battle state. setRelease then restores the base shader, sets the AI to TombStone and
 * removes the component, once. destroy clears the skill block.
 */
using UnityEngine;

public class UndyingComponet : ComponentBase
{
	float m_nRunTime;
	
	public UndyingComponet(ComponentController _con, float _nRunTime ) : base(_con)
	{
		m_nRunTime = _nRunTime;
		init();
	}


	public override void init()
	{
		comType = ComponentType.UndyingComponet;
		m_State = CompState.Run;

		controller.set_ChangeShader( TextData.ShaderUndying, Color.clear );
		controller.set_SkillCondiFail(true);
	}
	
	public override void pauseUnit(bool isPause)
	{
		// Enum order matters here: only states before End can pause or resume.
		if(m_State < CompState.End)
			m_State = isPause ? CompState.Pause : CompState.Run;
	}
	
	public override void InitRound()
	{
		setRelease();
	}
	
	public void setRelease()
	{
		if( m_State != CompState.End )
		{
			controller.set_BaseShader();
			controller.set_AIState( AIState.TombStone );
			
			controller.remove_ComponentInGame(ComponentType.UndyingComponet);
			m_State = CompState.End;
		}
	}

	public override void Update()
	{
		switch(m_State)
		{
		case CompState.Run:
			
			if( BattleManager.instance.isBattleState() )
			{
				m_nRunTime -= Time.deltaTime;
				if(m_nRunTime <= 0.0f)
				{
					setRelease();
				}
			}
			break;
		}
	}
	
	public override void destroy()
	{
		controller.set_SkillCondiFail(false);
	}
}
