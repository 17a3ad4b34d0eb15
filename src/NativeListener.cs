/*
 * Receives Android messages through AndroidNative.SendToUnity, keeps those addressed to this
 * object's name and dispatches them by method name; a quit-dialog answer of "1" quits the app. The
 * lazily created instance survives scene loads, and init must run before messages arrive.
 */
using UnityEngine;
using Android;

/// <summary>
/// Receives the messages the Android side sends to Unity by object name and method.
/// </summary>
public class NativeListener : MonoBehaviour
{
	private static NativeListener m_Instance = null;
	public static NativeListener instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject obj = new GameObject("NativeListener");
				m_Instance = obj.AddComponent<NativeListener>();
				DontDestroyOnLoad(obj);
			}
			return m_Instance;
		}
	}

	private bool m_bInit = false;

	public void init()
	{
		// The flag stops a second call from subscribing twice, which would handle each message
		// twice.
		if (m_bInit) return;
		m_bInit = true;
		AndroidNative.SendToUnity += receiveNativeMessage;
	}

	void OnDestroy()
	{
		AndroidNative.SendToUnity -= receiveNativeMessage;
		if (m_Instance == this) m_Instance = null;
	}

	private void receiveNativeMessage(string _objName, string _method, string _param)
	{
		if (_objName != gameObject.name) return;

		switch (_method)
		{
			case "onAppQuitDialogResult":
				onAppQuitDialogResult(_param);
				break;
		}
	}

	// 종료 다이얼로그 결과 : "1" 종료
	public void onAppQuitDialogResult(string _param)
	{
		if (_param == "1")
		{
			Main.instance.ApplicationQuit();
		}
	}
}
