/*
 * Handles revival of player units in the three-way battle mode. Entering the tombstone state arms
 * a cooldown and moves the unit back to its start position for the round; Update then counts the
 * cooldown down and asks BattleManager to revive the unit.
 */
using UnityEngine;

public class ThreeBattleAIComponent : AIComponent
{
    protected float m_nRevivalCool = 0;
    private bool m_bUpdateOn = false;

    #region 시소게임
    public ThreeBattleAIComponent(ComponentController _con) : base(_con) { }

    #endregion

    public override void set_AIState(AIState state)
    {
        base.set_AIState(state);
        //성 포탑이거나 무덤상태가 아니거나 플레이어 유닛이 아니면 끝남..
        m_bUpdateOn = controller.isTowerUnit == true ? false : (m_aiState != AIState.TombStone ? false : controller.unitOwnerType == UNIT_OWNER.Player);

        // Only a non-tower player unit entering TombStone sets the flag; any other state change
        // clears it and stops the countdown.
        if (m_bUpdateOn == true)
        {
            m_nRevivalCool = DefineClass.ThreeBattleRevival_COOL;

            // A zero or negative start slot is logged with the object's name, and positioning
            // still continues.
            if (controller.roundStartPos <= 0)
            {
                Debug.Log(controller.get_Obj().name);
            }

            // Blue-zone teams take hero start positions, others monster start positions, both
            // looked up by round and the unit's start slot.
            Vector3 pos = Vector3.zero;
            //시소 게임에서 꺼진 후 부활할때 시작 위치로 위치를 이동 시켜 준다
            if (ThreeBattleManager.instance.teamZone(controller.get_TeamType()) == TeamZone.Blue)
            {
                pos = CastleManager.instance.getHeroStartPos(BattleManager.instance.battleRound, controller.roundStartPos);
            }
            else
            {
                pos = CastleManager.instance.getMonsterStartPos(BattleManager.instance.battleRound, controller.roundStartPos);
            }
            controller.get_transform.position = pos;

        }
    }

    public override void Update()
    {
        base.Update();

        //삼국지 모드에서 꺼진 후 부활하기 위한 처리 부분
        if (m_bUpdateOn == true)
        {
            switch (m_aiState)
            {
                case AIState.TombStone:
                    {
                        // The positive check makes the revival call happen once: after the cool
                        // drops to zero or below, this branch is no longer entered.
                        if (m_nRevivalCool > 0)
                        {
                            m_nRevivalCool -= Time.deltaTime;
                            if (m_nRevivalCool <= 0.0f)
                            {
                                BattleManager.instance.revival_Unit(controller, 100.0f);
                            }

                        }

                    }
                    break;

            }
        }
    }
}
