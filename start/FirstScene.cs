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
		Main main = Add<Main>(root);
		main.m_pDontDestroy = root;
		Add<ResourceManager>(root);
		Add<CameraManager>(root);
		Add<SkillManager>(root);
		Add<ThirdPartyManager>(root);
		Add<AntiCheatMain>(root);
		Add<Chatting_LobbyText>(root);
		root.SetActive(true);
		return main;
	}

	static T Add<T>(GameObject root) where T : Component
	{
		// The scene is not written: each of its objects is a blank placeholder, whose serialized
		// fields the stand-in fills with placeholders, as for any missing prefab.
		GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Scene/" + typeof(T).Name), root.transform);
		obj.name = typeof(T).Name;
		return obj.AddComponent<T>();
	}

	static string s_lastShown;

	// Logs the game's state, its top screen and its top popup when they change: what the player sees.
	public static void LogChanges()
	{
		if (Main.instance == null)
			return;
		UIBase ui = UIManager.instance.NowUiBase();
		PopupControl pop = PopUpManager.instance.get_PopNum() > 0 ? PopUpManager.instance.getLastPopUp() : null;
		string shown = "state " + Main.instance.mainState + ", screen " + (ui != null ? ui.uiInfoType.ToString() : "-")
			+ ", popup " + (pop != null ? pop.popupID.ToString() : "-");
		if (shown != s_lastShown)
			Debug.Log("[start] " + shown);
		s_lastShown = shown;
	}

	// Taps the tk2dUIItem of the active GameObject with that name, as a touch would, once the game takes touches.
	public static bool Tap(string name)
	{
		GameObject obj = GameObject.Find(name);
		tk2dUIItem item = obj != null ? obj.GetComponent<tk2dUIItem>() : null;
		if (item == null || !item.enabled || !tk2dUIManager.Instance.InputEnabled)
			return false;
		item.SimulateClick();
		return true;
	}
}
