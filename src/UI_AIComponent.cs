/*
 * Runs a reduced AI for units in a UI test setting: instead of the base logic it only watches the
 * animation state to return from attack, hit and skill to idle, and defers to the base Update just
 * when dying.
 */
using UnityEngine;
// 이 코드는 USE_TEST_UI_ComponentController를 사용할 수있다 UI형식입니다.. 
public class UI_AIComponent : AIComponent
{
    public UI_AIComponent(ComponentController _con) : base(_con) { }

    public override void Update()
    {
        switch (m_aiState)
        {
            case AIState.ATTACK:
                //오브젝트의 트랜스폼을 변경합니다.        
                if (controller.get_AniState() != m_stateRunAni)
                {
                    //UI테스트 특성상 애니메이션 이펙트가 없을것이다.
                    controller.reset_Attack();
                    // Reached once the animation has left the run animation: the attack is reset
                    // and the unit returns to idle.
                    set_AIState(AIState.IDLE);
                    break;
                }
                if (m_targetUnitCon != null)
                {
                    // Faces the controller's current target each frame while the attack animation
                    // plays.
                    LookAtTarget(controller.get_TargetUnit().get_Pos());
                }
                //한번 돌고나면 끝나는 방식                
                break;
            case AIState.HIT:
                // Stays in HIT until the hit animation ends.
                if (controller.get_AniState() != AniState.HIT)
                {
                    set_AIState(AIState.IDLE);
                }
                break;
            case AIState.SKILL:
                if (controller.get_AniState() != m_stateRunAni)
                {
                    controller.Reset_Skill(false);
                    set_AIState(AIState.IDLE);
                    break;
                }
                if (m_targetUnitCon != null)
                {
                    //멈춰있는 컴포넌트가 있으면 돌면 안됨..
                    if (controller.check_Component(ComponentType.SPAComponent) == false)
                    {
                        LookAtTarget(controller.get_TargetUnit().get_Pos());
                    }
                }

                break;
            case AIState.DIE:
                // Only dying uses the base logic; states not listed here do nothing.
                base.Update();
                break;
        }

    }
}
