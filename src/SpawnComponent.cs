/*
 * Fires a unit's extra ready effects while it is in the SPAWN AI state. The constructor turns
 * AddReadyEff frame numbers into time, and Update adds up elapsed time and asks
 * check_AddReadyFrame about each entry. Each entry fires at most once, and leaving SPAWN sets the
 * state to End.
 */
using UnityEngine;

public class SpawnComponent : ComponentBase 
{
	protected float[] addReadyEffectTime;
	protected bool[]	useAddReadyEffect;
	private float EffectFrameTime;
	private AddReadyEff m_pAddReadyEff;

	public SpawnComponent(ComponentController con, AddReadyEff _pAddReady):base(con)
	{
		m_pAddReadyEff = _pAddReady;
		// The arrays are sized from readyEffectFrame, so the other AddReadyEff arrays must be at
		// least as long, or the indexing in Update throws.
		addReadyEffectTime = new float[_pAddReady.readyEffectFrame.Length];
		useAddReadyEffect = new bool[addReadyEffectTime.Length];

		for(int i=0; i < addReadyEffectTime.Length; i++)
		{
			addReadyEffectTime[i] = _pAddReady.readyEffectFrame[i] * 0.0333f;
		}

		init();
	}

	public override void InitRound()
	{
		controller.remove_ComponentInGame(ComponentType.SpawnComponent);
	}

	public override void init () 
	{
		comType = ComponentType.SpawnComponent;
		m_State = CompState.Run;
	}

	public override void destroy ()
	{}

	public override void Update ()
	{
		if(m_State == CompState.Run)
		{
			if(controller.get_AIState() != AIState.SPAWN)
			{
				controller.remove_ComponentInGame(ComponentType.DotComponent);
				m_State = CompState.End;
			}
			else
			{
				EffectFrameTime += Time.deltaTime;

				for(int i=0; i < addReadyEffectTime.Length; i++)
				{
					if(check_AddReadyFrame(i, EffectFrameTime) == true)
					{
						EffectManager.instance.makeUnitReadyEffect(controller, controller.get_transform, 
							m_pAddReadyEff.readyEffectType[i], 
							m_pAddReadyEff.readyEffectName[i],
							m_pAddReadyEff.readyEffectPos[i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Latches the flag the first time elapsed time reaches the threshold, so each entry returns
	/// true once. For example, a threshold of 0.333 fires on the first frame where EffectFrameTime
	/// is at least 0.333.
	/// </summary>
	protected bool check_AddReadyFrame(int _nIndex, float _nAttackFrameTime)
	{
		if(useAddReadyEffect[_nIndex] == false)
		{
			useAddReadyEffect[_nIndex] = addReadyEffectTime[_nIndex] <= _nAttackFrameTime;
			return useAddReadyEffect[_nIndex];
		}

		return false;
	}

}
