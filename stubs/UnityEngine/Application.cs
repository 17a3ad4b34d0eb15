// Stand-in for the Unity engine (Application, Debug, PlayerPrefs, Screen, SystemInfo, Handheld, AsyncOperation, Social): plain host services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public class AsyncOperation : YieldInstruction
	{
		bool m_IsDone;
		public AsyncOperation() { }
		internal AsyncOperation(bool done) { m_IsDone = done; }
		public bool isDone { get { return m_IsDone; } }
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete() { m_IsDone = true; }
	}

	public sealed class Application
	{
		static string s_PersistentDataPath;
		static SystemLanguage? s_SystemLanguage;

		public static event Action<string, string, LogType> logMessageReceived;
		public static event Action<string, string, LogType> logMessageReceivedThreaded;
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback s_LogCallback;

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
			// Unity's persistentDataPath is read-only. Here it can be set, and setting it drops
			// the cached prefs so the next read loads PlayerPrefs.json from the new folder.
			set { s_PersistentDataPath = value; PlayerPrefs.ResetCache(); }
		}
		public static int targetFrameRate { get; set; } = -1;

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
				// Any other language, e.g. "sv", gives English here, while Unity reports the
				// device's own language.
				default: return SystemLanguage.English;
			}
		}

		/// <summary>
		/// OpenURL opens nothing here; Unity hands the URL to the system.
		/// </summary>
		public static void OpenURL(string url) { }
		public static void Quit() { FrameLoop.RequestQuit(); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			FrameLoop.RequestLevelLoad(levelName, op);
			return op;
		}
	}

	public sealed class Debug
	{
		static readonly object s_Lock = new object();

		static void Write(string text, LogType type)
		{
			lock (s_Lock)
			{
				Console.Out.WriteLine(text);
				Console.Out.Flush();
			}
			// Write passes an empty stack trace to log handlers, unlike Unity, which passes the
			// caller's stack trace.
			Application.RaiseLog(text, "", type);
		}
		static string Str(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(Str(message), LogType.Log); }
		/// <summary>
		/// The "Warning: " prefix becomes part of the text that log handlers receive; Unity passes
		/// the message unchanged and marks it only by LogType.
		/// </summary>
		public static void LogWarning(object message) { Write("Warning: " + Str(message), LogType.Warning); }
		public static void LogError(object message) { Write("Error: " + Str(message), LogType.Error); }
		public static void LogException(Exception exception)
		{
			lock (FrameLoop.Exceptions) FrameLoop.Exceptions.Add(exception);
			Write("Exception: " + exception, LogType.Exception);
		}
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

		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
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
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return TryGet(key, 'i', out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return TryGet(key, 's', out v) ? v : defaultValue;
		}
		public static bool HasKey(string key) { lock (s_Lock) return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_Lock) { if (Data.Remove(key)) SaveLocked(); } }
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

	public sealed class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SystemInfo
	{
		public static int systemMemorySize { get; set; } = 2048;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public sealed class Handheld
	{
		/// <summary>
		/// This returns true at once and shows nothing; Unity plays the movie full screen on a
		/// handheld device.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}

	public sealed class Local : ISocialPlatform
	{
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ISocialPlatform s_Active;
		public static ISocialPlatform Active { get { return s_Active ?? (s_Active = new Local()); } set { s_Active = value; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}
}
