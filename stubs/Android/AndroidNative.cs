// Stand-in for the Android side of the game's native plug-in (no device here): answers from this machine, keeps what it is asked to schedule.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Android
{
	public class LocalNotification
	{
		public int Id;
		public int DelaySeconds;
		public string Title;
		public string Message;
		public string Ticker;
		public int RepeatSeconds;
		public DateTime ScheduledAt;
	}

	public static class AndroidNative
	{
		static readonly object s_Lock = new object();
		static readonly List<LocalNotification> s_Notifications = new List<LocalNotification>();

		/// <summary>Messages to the Unity side (object name, method, argument), as UnityPlayer.UnitySendMessage sends them.</summary>
		public static event Action<string, string, string> SendToUnity;

		/// <summary>What the player presses in the quit dialog: true = quit.</summary>
		public static bool QuitDialogAnswer = true;
		public static bool Authorized = false;
		public static string DeveloperPageUrl = "market://search?q=pub:Developer";

		public static string GetCountry()
		{
			string name = CultureInfo.CurrentCulture.Name;
			int dash = name.LastIndexOf('-');
			if (dash >= 0 && dash + 1 < name.Length)
				return name.Substring(dash + 1).ToUpperInvariant();
			return "US";
		}

		/// <summary>A device ID made once and kept in a file under the app's data path.</summary>
		public static string GetDeviceId()
		{
			lock (s_Lock)
			{
				string file = Path.Combine(UnityEngine.Application.persistentDataPath, "android_device_id");
				if (File.Exists(file))
				{
					string id = File.ReadAllText(file).Trim();
					if (id.Length > 0) return id;
				}
				string newId = Guid.NewGuid().ToString("N");
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, newId);
				return newId;
			}
		}

		public static void ShowQuitDialog(string message, string listenerObject)
		{
			Action<string, string, string> handler = SendToUnity;
			if (handler != null)
				handler(listenerObject, "onAppQuitDialogResult", QuitDialogAnswer ? "1" : "0");
		}

		public static void SetLocalNotification(int id, int delaySeconds, string title, string message, string ticker, int repeatSeconds)
		{
			lock (s_Lock)
			{
				s_Notifications.RemoveAll(n => n.Id == id);
				s_Notifications.Add(new LocalNotification
				{
					Id = id, DelaySeconds = delaySeconds, Title = title, Message = message, Ticker = ticker,
					RepeatSeconds = repeatSeconds, ScheduledAt = DateTime.Now.AddSeconds(delaySeconds)
				});
			}
		}

		public static void CancelNotification(int id)
		{
			lock (s_Lock) { s_Notifications.RemoveAll(n => n.Id == id); }
		}

		public static List<LocalNotification> Notifications
		{
			get { lock (s_Lock) { return new List<LocalNotification>(s_Notifications); } }
		}

		public static void OpenUrl(string url)
		{
		}

		/// <summary>Store price of a product: [price text, currency code, price in micros]; none is known.</summary>
		public static List<object> GetProductPrice(string productId)
		{
			return null;
		}
	}
}
