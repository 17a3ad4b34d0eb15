// Helper of the plug-in stand-ins (Google Play Games, Google billing): hands their answers to the game on the next frame, as the plug-ins answer from the device asynchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginCallbacks : MonoBehaviour
{
	static PluginCallbacks instance;

	readonly List<Action> m_Queue = new List<Action>();

	public static void Post(Action action)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("PluginCallbacks");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PluginCallbacks>();
		}
		instance.m_Queue.Add(action);
	}

	void Update()
	{
		if (m_Queue.Count == 0)
			return;
		Action[] actions = m_Queue.ToArray();
		m_Queue.Clear();
		for (int i = 0; i < actions.Length; ++i)
			actions[i]();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
