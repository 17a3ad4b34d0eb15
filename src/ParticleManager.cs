/*
 * Keeps a list of registered ParticleControl objects in one lazily created component that survives
 * scene loads. The list is only added to, removed from or cleared, and it is emptied on quit.
 */
using UnityEngine;
using System.Collections.Generic;


public class ParticleManager : MonoBehaviour
{
	protected bool m_bAwake;
	private List<ParticleControl>m_aParticles = new List<ParticleControl>();
    private static ParticleManager particleMain = null;

    public static ParticleManager instance
	{
		get
		{
			if(particleMain == null)
			{
				GameObject obj = new GameObject("ParticleManager");
				// Creates its own GameObject, and Awake then keeps it across scene loads.
				particleMain = (ParticleManager)obj.AddComponent(typeof(ParticleManager));
			}

			return particleMain;
		}
	}

	public void OnApplicationQuit()
	{
		removeAll();
		particleMain = null;
	}
	
	void Awake()
	{
		if(m_bAwake)
			return;
		
		m_bAwake = true;
		DontDestroyOnLoad(this);
	}
	
	public void addParticle(ParticleControl _pCont)
	{
		m_aParticles.Add(_pCont);
	}
	
	public void removeAll()
	{
		m_aParticles.Clear();
	}

	public void removeParticle(ParticleControl _pCont)
	{
		m_aParticles.Remove(_pCont);
	}	
}
