// The host's part: the objects that the game's first scene holds, created on the Unity stand-in.
using System.Linq;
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
		// The scene's GUI camera looks at the UI, apart from the 3D world that the main camera sees.
		Add<CameraManager>(root).GUICamera.transform.position = new Vector3(0f, 1000f, 0f);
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

	// Gives what a line of input says, once the game takes it: "touch name" touches a 3D object, "type name text"
	// types into a text field, "send Class.Method" sends a prefab button's message, "key name" presses a device key, a plain name taps.
	public static bool Give(string line)
	{
		string[] w = line.Split(new[] { ' ' }, 3);
		if (w.Length > 1 && !tk2dUIManager.Instance.InputEnabled)
			return false;
		switch (w[0])
		{
			case "touch": return Touch(w[1]);
			case "type": return Type(w[1], w.Length > 2 ? w[2] : "");
			case "send": return Send(w[1]);
			case "key": Input.SetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), w[1])); return true;
		}
		return Tap(line);
	}

	// A finger presses the active GameObject with that name where the main camera shows it, once no loading
	// screen covers it, and lifts a frame later: the game's own ray (Camera.main through Input's touch) picks what is there.
	public static bool Touch(string name)
	{
		GameObject obj = GameObject.Find(name);
		if (obj == null || UIManager.instance.m_LoadingView.gameObject.activeSelf)
			return false;
		Vector3 pos = Camera.main.WorldToScreenPoint(obj.transform.position);
		Input.SetTouches(new Touch(0, pos, TouchPhase.Began));
		FrameLoop.RunFrame();
		Input.SetTouches(new Touch(0, pos, TouchPhase.Ended));
		return true;
	}

	// The keyboard types the text into the active text field with that name and presses done.
	public static bool Type(string name, string text)
	{
		GameObject obj = GameObject.Find(name);
		if (obj == null)
			return false;
		TextMesh mesh = obj.GetComponents<TextMesh>().FirstOrDefault();
		TextLabel label = obj.GetComponents<TextLabel>().FirstOrDefault();
		if (mesh != null)
			mesh.text = text;
		else if (label != null)
			label.text = text;
		else
			obj.GetComponent<tk2dUITextInput>().SimulateKeyboardInput(text);
		return true;
	}

	// A prefab button sends its message ("Class.Method") to the active screen of that class.
	public static bool Send(string message)
	{
		string[] w = message.Split('.');
		Component screen = (Component)Object.FindObjectOfType(typeof(Main).Assembly.GetType(w[0]));
		if (screen == null || !screen.gameObject.activeInHierarchy)
			return false;
		screen.SendMessage(w[1]);
		return true;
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
