using UnityEngine;
using Android;

/// <summary>
/// 안드로이드 네이티브 호출. Answers from the device come back to NativeListener.
/// </summary>
public class NativeBinding
{
	public static string getCountry()
	{
		return AndroidNative.GetCountry();
	}

	public static string getCUID()
	{
		return AndroidNative.GetDeviceId();
	}

	/// <summary>
	/// 종료 확인 다이얼로그. The player's answer arrives at NativeListener.
	/// </summary>
	public static void onAppQuitDialog(string _msg)
	{
		AndroidNative.ShowQuitDialog(_msg, NativeListener.instance.gameObject.name);
	}

	/// <summary>
	/// Schedules a device notification _sec seconds from now, repeating every _repeatSec seconds;
	/// a notification with the same ID replaces the earlier one.
	/// </summary>
	public static void SetLocalNotification(int _id, int _sec, string _title, string _msg, string _ticker, int _repeatSec)
	{
		AndroidNative.SetLocalNotification(_id, _sec, _title, _msg, _ticker, _repeatSec);
	}

	public static void CancelNotification(int _id)
	{
		AndroidNative.CancelNotification(_id);
	}

	// 개발사 다른 게임 (구글 플레이 개발자 페이지)
	public static void shopDeveloperSiteGoogle()
	{
		AndroidNative.OpenUrl(AndroidNative.DeveloperPageUrl);
	}
}
