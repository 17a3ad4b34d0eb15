// Stand-in for EZ GUI's EZAnimator: the hidden object whose Update runs every started EZAnimation once a frame.
using System.Collections.Generic;
using UnityEngine;

public class EZAnimator : MonoBehaviour
{
	static EZAnimator instance;

	readonly List<EZAnimation> m_Anims = new List<EZAnimation>();

	static EZAnimator Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("EZAnimator");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<EZAnimator>();
			}
			return instance;
		}
	}

	internal static void Add(EZAnimation anim)
	{
		Instance.m_Anims.Add(anim);
	}

	/// <summary>The running animations of the given kind on the subject.</summary>
	internal static List<EZAnimation> Find(System.Type type, GameObject subject)
	{
		List<EZAnimation> found = new List<EZAnimation>();
		if (instance == null)
			return found;
		foreach (EZAnimation a in instance.m_Anims)
		{
			if (a.Running && a.GetType() == type && ReferenceEquals(a.GetSubject(), subject))
				found.Add(a);
		}
		return found;
	}

	public static int RunningCount
	{
		get { return instance == null ? 0 : instance.m_Anims.Count; }
	}

	void Update()
	{
		// UI animations keep their pace when the game's time scale changes or stops.
		float dt = Time.unscaledDeltaTime;

		EZAnimation[] anims = m_Anims.ToArray();
		for (int i = 0; i < anims.Length; ++i)
		{
			if (!anims[i].Step(dt))
				m_Anims.Remove(anims[i]);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
