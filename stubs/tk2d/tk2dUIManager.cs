// Stand-in for 2D Toolkit's tk2dUIManager: the UI input switch and the per-frame input event; made on first use.
using System;
using System.Reflection;
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUIManager")]
public class tk2dUIManager : MonoBehaviour
{
	static tk2dUIManager instance;

	public static tk2dUIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<tk2dUIManager>();
				if (instance == null)
					instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
			}
			return instance;
		}
	}

	/// <summary>While false no touch reaches any tk2dUIItem.</summary>
	public bool inputEnabled = true;

	public bool InputEnabled
	{
		get { return inputEnabled; }
		set { inputEnabled = value; }
	}

	/// <summary>Raised once a frame while input is on, after the touches of the frame.</summary>
	public event Action OnInputUpdate;

	// tk2dUITime is the game's own UI clock (src/tk2dUITime.cs); it lives in the game's assembly, so it is reached by name.
	static MethodInfo s_UITimeInit;
	static MethodInfo s_UITimeUpdate;

	static void CallUITime(bool init)
	{
		if (s_UITimeUpdate == null)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType("tk2dUITime", false);
				if (t != null)
				{
					s_UITimeInit = t.GetMethod("Init", BindingFlags.Public | BindingFlags.Static);
					s_UITimeUpdate = t.GetMethod("Update", BindingFlags.Public | BindingFlags.Static);
					break;
				}
			}
		}
		MethodInfo m = init ? s_UITimeInit : s_UITimeUpdate;
		if (m != null)
			m.Invoke(null, null);
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
		CallUITime(true);
	}

	void Update()
	{
		CallUITime(false);
		if (inputEnabled && OnInputUpdate != null)
			OnInputUpdate();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
