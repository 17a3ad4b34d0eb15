/*
 * Attack settings set in the inspector for a unit. On Start it turns FxFrame entries from frame
 * counts into time and gives an unset animation state the value ATTACK.
 */
using UnityEngine;

public class AttackData : MonoBehaviour 
{
	public int skillID;
	public AniState m_aniState;
	public float attackFrame;
	public string attackEffectName;
	public string readyEffectName;
	public float readyEffectFrame;
	public ReadyEffectType readyEffectType;
	public PosType atk_spawnPosType;
	public Transform atk_spwanPos;
	public Transform readyEffectPos;
	public SpaData m_pSpaData;
	public string damageEffect;
	public NNumAttackData m_pNNumAtk;

	public float[] FxFrame;
	public AddReadyEff m_pAddReadyEffect;

	private void Start()
	{
		for(int i=0; i < FxFrame.Length; i++)
		{
			// Multiplying by 0.0333 turns a frame count of 30 into about 0.999.
			FxFrame[i] *= 0.0333f;
		}

		if(m_aniState == AniState.None)
		{
			m_aniState = AniState.ATTACK;
		}
	}
}
