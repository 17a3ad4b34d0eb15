using UnityEngine;
using System.Collections.Generic;
using Android;

/// <summary>
/// 네이티브 확장 : Google sign-in state and the store's product prices from the Android side.
/// </summary>
public class PlatformNativeExtension
{
	private static PlatformNativeExtension m_Instance = null;
	public static PlatformNativeExtension Instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = new PlatformNativeExtension();
			return m_Instance;
		}
	}

	public bool isAuthorized()
	{
		return AndroidNative.Authorized;
	}

	/// <summary>
	/// [price text, currency code, price in micros], or null when the store has given no price.
	/// </summary>
	public List<object> getProductPrice(string _productID)
	{
		return AndroidNative.GetProductPrice(_productID);
	}
}
