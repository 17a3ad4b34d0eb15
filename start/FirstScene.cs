// The host's part: the objects that the game's first scene holds, created on the Unity stand-in.
using UnityEngine;

public static class FirstScene
{
	// In Unity the scene's serialized fields are set before Awake: the objects are built inactive,
	// wired, then activated, which runs their Awake in the order Unity would.
	public static Main Open(string serverListUrl)
	{
		if (!string.IsNullOrEmpty(serverListUrl))
			URLData.m_BaseURL = serverListUrl;

		GameObject root = new GameObject("DontDestroy");
		root.SetActive(false);
		Main main = new GameObject("Main").AddComponent<Main>();
		main.transform.parent = root.transform;
		main.m_pDontDestroy = root;
		new GameObject("ResourceManager").AddComponent<ResourceManager>().transform.parent = root.transform;
		new GameObject("CameraManager").AddComponent<CameraManager>().transform.parent = root.transform;
		new GameObject("SkillManager").AddComponent<SkillManager>().transform.parent = root.transform;
		new GameObject("ThirdPartyManager").AddComponent<ThirdPartyManager>().transform.parent = root.transform;
		root.SetActive(true);
		return main;
	}

	// Taps the tk2dUIItem of the active GameObject with that name, as a touch would.
	public static bool Tap(string name)
	{
		GameObject obj = GameObject.Find(name);
		tk2dUIItem item = obj != null ? obj.GetComponent<tk2dUIItem>() : null;
		if (item == null || !item.enabled)
			return false;
		item.SimulateClick();
		return true;
	}
}
