/*
 * Makes a unit that never moves: pausing and moving do nothing, the agent stays disabled, and
 * arrival always reports true.
 */
using UnityEngine;

public class MoveViwerComponent : MoveComponent 
{

	public MoveViwerComponent(ComponentController _con) : base(_con)
	{

	}

	public override void pauseUnit(bool bPause)
	{

	}

	public override void set_Move(Vector3 _targetPos, float _nMoveSpeed)
	{

	}

    public override void set_NavEnabled(bool use)
    {
        base.set_NavEnabled(false);
    }

    public override bool checkMoveArrived(bool isRoundMove)
    {
        return true;
    }

}
