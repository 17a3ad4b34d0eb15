/*
 * Stores, as an asset, the skill IDs and effect prefabs for a test unit: a normal attack, a wide
 * normal attack, one skill and six attack skills, each an ID with a ready effect and a skill
 * effect.
 */
using UnityEngine;

public class UnitTestSaveData : ScriptableObject {

	public int normalAtkID;
	public GameObject nAtkreadyEffect;
	public GameObject nAtkskillEffect;
		
	public int normalWideAtkID;
	public GameObject nWideAtkreadyEffect;
	public GameObject nWideAtkskillEffect;

	public int skillID;
	public GameObject readyEffect;
	public GameObject skillEffect;
	
	public int atkSkillID;
	public GameObject atkSkillReadyEffect;
	public GameObject atkSkillSkillEffect;
	
	public int atkSkillID2;
	public GameObject atkSkillReadyEffect2;
	public GameObject atkSkillSkillEffect2;
	
	public int atkSkillID3;
	public GameObject atkSkillReadyEffect3;
	public GameObject atkSkillSkillEffect3;
	
	public int atkSkillID4;
	public GameObject atkSkillReadyEffect4;
	public GameObject atkSkillSkillEffect4;
	
	public int atkSkillID5;
	public GameObject atkSkillReadyEffect5;
	public GameObject atkSkillSkillEffect5;
	
	public int atkSkillID6;
	public GameObject atkSkillReadyEffect6;
	public GameObject atkSkillSkillEffect6;
}
