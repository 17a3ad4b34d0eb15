/*
 * At Start, fits the particle effects listed in GUIParticle to a unit's size. In low mode they are
 * destroyed; otherwise each ParticleSystem under them is rescaled by the unit's x scale relative
 * to baseScale.
 */
using UnityEngine;

public class ParticleSizeFromUnit : MonoBehaviour
{
	public Transform unitTrans;
	public float baseScale = 8.0f;
	public GameObject[] GUIParticle;
	private ParticleSystem[] parSys;
    // Use this for initialization
    void Start ()
    {
		if(unitTrans == null)
		{
			unitTrans = transform;
		}
		
		if(Main.instance != null && Main.instance.isLowModeOption)
		{	//성능최적화 모드에서는 없앰.
			for(int i=0; i<GUIParticle.Length; ++i)
			{
				GameObject.Destroy(GUIParticle[i]);
			}
			GUIParticle = null;
		}
		else
		{
			if(unitTrans.lossyScale.x != baseScale)
			{
				// For example, a lossyScale.x of 16 with baseScale 8 gives 2, which doubles start
				// size, gravity, speed and child offsets.
				float size = unitTrans.lossyScale.x/baseScale;
				
				for(int i=0; i<GUIParticle.Length; ++i)
				{
					if(GUIParticle[i] != null)
					{
						parSys = GUIParticle[i].GetComponentsInChildren<ParticleSystem>();
						for(int j=0; j<parSys.Length; ++j)
						{
							parSys[j].time = 0.0f; //Particle 초기화
							parSys[j].startSize *= size; //사이즈 변경
							parSys[j].gravityModifier *= size;
							if(parSys[j].startSpeed > 0.01f)
							{
								parSys[j].startSpeed *= size;
							}
							// The root object of each entry keeps its position; only nested
							// systems move.
							if(parSys[j].transform != GUIParticle[i].transform)
							{
								parSys[j].transform.localPosition *= size;	
							}
						}
					}
				}
			}
		}
    }
}
