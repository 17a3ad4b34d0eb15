/*
 * Makes a unit nearly invisible for a set time. It switches the unit to the ShaderUndying shader
 * in white at 10% alpha. While running, it asks UnitManager to reset aggro on the unit twice, one
 * second apart. When the time runs out or a round starts, it restores the base shader and removes
 * itself from the controller.
 */
using UnityEngine;
public class InvisibleComponent : ComponentBase
{

	private float runTime;
	private Color InvisibleColor = Color.white;
	
	/// <summary>
	/// Seconds left until the next aggro reset.
	/// </summary>
	private float nCheckTime = 1;
	/// <summary>
	/// How many aggro resets remain. After two, none are made.
	/// </summary>
	private int nCheckCnt = 2;
	

	// Constructor
	public InvisibleComponent( ComponentController _con, float endTime ) : base(_con)
	{
		runTime = endTime;
		comType = ComponentType.InvisibleComponent;
		m_State = CompState.Run;
		init();
	}

	// override
	public override void init()
	{
		InvisibleColor.a = 0.1f;
		controller.set_ChangeShader(TextData.ShaderUndying, InvisibleColor);
	}

	public override void InitRound()
	{
		setRelease();
	}

	public override void pauseUnit(bool isPause)
	{
		if(m_State < CompState.End)
			m_State = isPause ? CompState.Pause : CompState.Run;
	}

	public void setRelease()
	{
		m_State = CompState.End;
		controller.set_BaseShader();
		controller.remove_ComponentInGame(ComponentType.InvisibleComponent);
	}

	/// <summary>
	/// Replaces the remaining time rather than adding to it: with 2 seconds left, add_Time(5)
	/// leaves 5. Outside Run the call is ignored.
	/// </summary>
	public void add_Time(float endTime)
	{
		if(m_State == CompState.Run) {
            runTime = endTime;
        }
	}

	public override void Update ()
	{
		switch(m_State)
		{
		case CompState.Run:
			runTime -= Time.deltaTime;

			if(nCheckCnt > 0)
			{
				nCheckTime -= Time.deltaTime;
				if(nCheckTime <= 0)
				{
					UnitManager.instance.resetAggro(controller);	
					nCheckTime = 1;
					nCheckCnt--;
				}
			}

			// Release sets End first, so later Updates fall through the switch.
			if(runTime <= 0 )
				setRelease();
			break;
		}
	}

	public override void destroy()
	{
		controller.set_BaseShader();
	}

}
