// Stand-in for the Unity engine (Application, Debug, PlayerPrefs, Screen, SystemInfo, Handheld, AsyncOperation, Social): plain host services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18,
		WSAPlayerX64 = 19, WSAPlayerARM = 20, TizenPlayer = 23, PSP2 = 24, PS4 = 25, XboxOne = 27, SamsungTVPlayer = 28, tvOS = 31
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public class AsyncOperation : YieldInstruction
	{
		bool m_IsDone;
		float m_Progress;
		public AsyncOperation() { }
		internal AsyncOperation(bool done) { m_IsDone = done; m_Progress = done ? 1f : 0f; }
		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_IsDone ? 1f : (allowSceneActivation ? m_Progress : 0.9f); } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete() { m_IsDone = true; m_Progress = 1f; }
	}

	public sealed class Application
	{
		static string s_PersistentDataPath;
		static SystemLanguage? s_SystemLanguage;
		static string s_LoadedLevelName = "";
		static int s_LoadedLevel;
		public static readonly List<string> OpenedURLs = new List<string>();

		public static event Action<string, string, LogType> logMessageReceived;
		public static event Action<string, string, LogType> logMessageReceivedThreaded;
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback s_LogCallback;
		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { s_LogCallback = handler; }

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			Action<string, string, LogType> h = logMessageReceived;
			if (h != null) h(condition, stackTrace, type);
			h = logMessageReceivedThreaded;
			if (h != null) h(condition, stackTrace, type);
			LogCallback cb = s_LogCallback;
			if (cb != null) cb(condition, stackTrace, type);
		}

		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "UnityStandInData");
				}
				if (!Directory.Exists(s_PersistentDataPath)) Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; PlayerPrefs.ResetCache(); }
		}
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isWebPlayer { get { return false; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get; set; } = "1.0.0";
		public static string bundleIdentifier { get; set; } = "com.example.game";
		public static string identifier { get { return bundleIdentifier; } }
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "Company";
		public static string unityVersion { get { return "5.0.0f4"; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static bool isLoadingLevel { get { return false; } }
		public static int levelCount { get { return 2; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static int loadedLevel { get { return s_LoadedLevel; } }

		public static SystemLanguage systemLanguage
		{
			get { return s_SystemLanguage ?? FromCulture(CultureInfo.CurrentCulture); }
			set { s_SystemLanguage = value; }
		}
		static SystemLanguage FromCulture(CultureInfo c)
		{
			switch (c.TwoLetterISOLanguageName)
			{
				case "ko": return SystemLanguage.Korean;
				case "ja": return SystemLanguage.Japanese;
				case "zh": return SystemLanguage.Chinese;
				case "fr": return SystemLanguage.French;
				case "de": return SystemLanguage.German;
				case "es": return SystemLanguage.Spanish;
				case "pt": return SystemLanguage.Portuguese;
				case "id": return SystemLanguage.Indonesian;
				case "it": return SystemLanguage.Italian;
				case "ru": return SystemLanguage.Russian;
				case "th": return SystemLanguage.Thai;
				case "vi": return SystemLanguage.Vietnamese;
				case "tr": return SystemLanguage.Turkish;
				case "nl": return SystemLanguage.Dutch;
				case "ar": return SystemLanguage.Arabic;
				case "pl": return SystemLanguage.Polish;
				default: return SystemLanguage.English;
			}
		}

		public static void OpenURL(string url) { lock (OpenedURLs) OpenedURLs.Add(url); }
		public static void Quit() { FrameLoop.RequestQuit(); }
		public static void LoadLevel(string name) { FrameLoop.RequestLevelLoad(name, null); }
		public static void LoadLevel(int index) { LoadLevel(LevelName(index)); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			FrameLoop.RequestLevelLoad(levelName, op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(LevelName(index)); }
		static string LevelName(int index) { return index.ToString(CultureInfo.InvariantCulture); }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return true; }

		internal static void SetLoadedLevel(string name, int index) { s_LoadedLevelName = name; s_LoadedLevel = index; }
		internal static void ResetState()
		{
			s_SystemLanguage = null;
			s_LoadedLevelName = "";
			s_LoadedLevel = 0;
			lock (OpenedURLs) OpenedURLs.Clear();
			targetFrameRate = -1;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public sealed class Debug
	{
		static readonly object s_Lock = new object();
		public static bool isDebugBuild { get { return true; } }
		public static bool developerConsoleVisible { get; set; }

		static void Write(string text, LogType type)
		{
			lock (s_Lock)
			{
				Console.Out.WriteLine(text);
				Console.Out.Flush();
			}
			Application.RaiseLog(text, "", type);
		}
		static string Str(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(Str(message), LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: " + Str(message), LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write("Error: " + Str(message), LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception)
		{
			lock (FrameLoop.Exceptions) FrameLoop.Exceptions.Add(exception);
			Write("Exception: " + exception, LogType.Exception);
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) Write("Assertion failed", LogType.Assert); }
		public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: " + Str(message), LogType.Assert); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
	}

	public sealed class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> s_Data;
		static readonly object s_Lock = new object();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void ResetCache() { lock (s_Lock) s_Data = null; }

		static Dictionary<string, KeyValuePair<char, string>> Data
		{
			get
			{
				if (s_Data != null) return s_Data;
				s_Data = new Dictionary<string, KeyValuePair<char, string>>();
				string path = FilePath;
				if (File.Exists(path))
				{
					try
					{
						Dictionary<string, string[]> raw = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path, Encoding.UTF8));
						if (raw != null)
							foreach (KeyValuePair<string, string[]> kv in raw)
								if (kv.Value != null && kv.Value.Length == 2 && kv.Value[0].Length == 1) s_Data[kv.Key] = new KeyValuePair<char, string>(kv.Value[0][0], kv.Value[1]);
					}
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message); }
				}
				return s_Data;
			}
		}

		static void Set(string key, char type, string value)
		{
			lock (s_Lock)
			{
				Data[key] = new KeyValuePair<char, string>(type, value);
				SaveLocked();
			}
		}
		static bool TryGet(string key, char type, out string value)
		{
			lock (s_Lock)
			{
				KeyValuePair<char, string> kv;
				if (Data.TryGetValue(key, out kv) && kv.Key == type) { value = kv.Value; return true; }
			}
			value = null;
			return false;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return TryGet(key, 'i', out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return TryGet(key, 'f', out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return TryGet(key, 's', out v) ? v : defaultValue;
		}
		public static bool HasKey(string key) { lock (s_Lock) return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_Lock) { if (Data.Remove(key)) SaveLocked(); } }
		public static void DeleteAll() { lock (s_Lock) { Data.Clear(); SaveLocked(); } }
		public static void Save() { lock (s_Lock) SaveLocked(); }
		static void SaveLocked()
		{
			Dictionary<string, string[]> raw = new Dictionary<string, string[]>();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in Data) raw[kv.Key] = new[] { kv.Value.Key.ToString(), kv.Value.Value };
			File.WriteAllText(FilePath, JsonSerializer.Serialize(raw), Encoding.UTF8);
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public sealed class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 320f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool showCursor { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
		internal static void ResetState()
		{
			width = 1280; height = 720; dpi = 320f; sleepTimeout = SleepTimeout.SystemSetting; fullScreen = true;
			orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public sealed class SystemInfo
	{
		public static int systemMemorySize { get; set; } = 2048;
		public static int graphicsMemorySize { get; set; } = 512;
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get; set; } = "ARMv7 VFPv3 NEON";
		public static string deviceUniqueIdentifier { get; set; } = "0123456789abcdef0123456789abcdef";
		public static string deviceModel { get; set; } = "StandIn Device";
		public static string deviceName { get; set; } = "StandIn";
		public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
		public static string operatingSystem { get; set; } = "Android OS 5.0 / API-21";
		public static string graphicsDeviceName { get; set; } = "StandIn GPU";
		public static string graphicsDeviceVendor { get; set; } = "StandIn";
		public static string graphicsDeviceVersion { get; set; } = "OpenGL ES 3.0";
		public static int graphicsShaderLevel { get; set; } = 30;
		public static bool supportsVibration { get { return true; } }
		public static bool supportsAccelerometer { get { return true; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static int maxTextureSize { get { return 4096; } }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public sealed class Handheld
	{
		public static bool PlayFullScreenMovie(string path) { return true; }
		public static bool PlayFullScreenMovie(string path, Color bgColor) { return true; }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
		public static void Vibrate() { }
		public static void SetActivityIndicatorStyle(int style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
		public static bool use32BitDisplayBuffer { get; set; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
	}
	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
	}
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void Authenticate(ILocalUser user, Action<bool> callback);
	}

	public sealed class Local : ISocialPlatform
	{
		sealed class User : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
			public bool authenticated { get { return false; } }
			public bool underage { get { return false; } }
			public string userName { get { return ""; } }
			public string id { get { return "0"; } }
			public bool isFriend { get { return false; } }
		}
		readonly User m_User = new User();
		public ILocalUser localUser { get { return m_User; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
		public void Authenticate(ILocalUser user, Action<bool> callback) { if (callback != null) callback(false); }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ISocialPlatform s_Active;
		public static ISocialPlatform Active { get { return s_Active ?? (s_Active = new Local()); } set { s_Active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
