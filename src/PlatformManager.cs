using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using GooglePlayGames;

/// <summary>
/// 로그인(게스트/구글)과 결제(구글 인앱)를 감싸는 플랫폼 계층.
/// A guest plays under a device user ID kept in PlayerPrefs; a Google account plays under its
/// Play Games ID. The last way of login is saved so the title can log in again by itself.
/// </summary>
public class PlatformManager
{
	private const int LOGIN_CH_GUEST = 0;
	private const int LOGIN_CH_GOOGLE = 1;

	private const string GuestIDKey = "GuestID";
	private const string LastLoginKey = "LastLogin";

	private const string BillingKey = "";

	private static PlatformManager m_Instance = null;
	public static PlatformManager instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = new PlatformManager();
			return m_Instance;
		}
	}

	private LogInState m_LogInState = LogInState.None;
	private string m_sUserID = string.Empty;
	private bool m_bGuestMode = false;
	private int m_nLoginChID = LOGIN_CH_GUEST;
	private bool m_bSocialLoginOn = false;
	private bool m_bInit = false;

	private bool m_bPaymentWait = false;
	private PlatformResultDel m_PaymentDel = null;

	public LogInState logInState { get { return m_LogInState; } }
	public string userID { get { return m_sUserID; } }
	public bool isGuestMode { get { return m_bGuestMode; } }
	public int LoginChID { get { return m_nLoginChID; } }
	public int MarketID { get { return (int)PlatformType.Android_GoogleMarket; } }
	public bool SocialLoginOn { get { return m_bSocialLoginOn; } }
	public bool isPaymentWait { get { return m_bPaymentWait; } }

	public void init(PlatformResultDel _del)
	{
		if (!m_bInit)
		{
			m_bInit = true;
			PlayGamesPlatform.Activate();

			GoogleIAB.init(BillingKey);
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded;
			GoogleIABManager.purchaseFailedEvent += purchaseFailed;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceeded;
		}

		_del(true, null);
	}

	public bool IsPlatformValid()
	{
		return m_LogInState == LogInState.LogIn;
	}

	/// <summary>
	/// Logs in again the way the player last did. With no saved login the title waits for a
	/// login button.
	/// </summary>
	public void checkLastLogin(PlatformResultDel _del)
	{
		int nLast = PlayerPrefs.GetInt(LastLoginKey, -1);
		if (nLast == LOGIN_CH_GUEST)
		{
			GuestLogin(_del);
		}
		else if (nLast == LOGIN_CH_GOOGLE)
		{
			Login(_del);
		}
		else
		{
			m_LogInState = LogInState.LogInWait;
			_del(false, null);
		}
	}

	public void GuestLogin(PlatformResultDel _del)
	{
		if (!PlayerPrefs.HasKey(GuestIDKey))
		{
			PlayerPrefs.SetString(GuestIDKey, Guid.NewGuid().ToString());
		}

		m_sUserID = PlayerPrefs.GetString(GuestIDKey);
		m_bGuestMode = true;
		m_nLoginChID = LOGIN_CH_GUEST;
		m_LogInState = LogInState.LogIn;
		PlayerPrefs.SetInt(LastLoginKey, LOGIN_CH_GUEST);

		_del(true, null);
	}

	/// <summary>
	/// 구글 로그인. A guest who signs in here keeps playing while it runs; when the sign-in fails
	/// the earlier login stays as it was.
	/// </summary>
	public void Login(PlatformResultDel _del)
	{
		LogInState prevState = m_LogInState;
		m_LogInState = LogInState.ProgressLogIn;

		PlayGamesPlatform.Instance.Authenticate(delegate(bool _bSuccess)
		{
			if (_bSuccess)
			{
				m_sUserID = PlayGamesPlatform.Instance.GetUserId();
				m_bGuestMode = false;
				m_nLoginChID = LOGIN_CH_GOOGLE;
				m_bSocialLoginOn = true;
				m_LogInState = LogInState.LogIn;
				PlayerPrefs.SetInt(LastLoginKey, LOGIN_CH_GOOGLE);
			}
			else
			{
				m_LogInState = (prevState == LogInState.LogIn) ? LogInState.LogIn : LogInState.LogInWait;
			}

			_del(_bSuccess, null);
		});
	}

	public void Logout(PlatformResultDel _del)
	{
		if (!m_bGuestMode && m_bSocialLoginOn)
		{
			PlayGamesPlatform.Instance.SignOut();
		}

		m_bSocialLoginOn = false;
		m_sUserID = string.Empty;
		m_bGuestMode = false;
		m_LogInState = LogInState.None;
		PlayerPrefs.DeleteKey(LastLoginKey);

		_del(true, null);
	}

	/// <summary>
	/// 업적용 구글 플레이 게임 로그인; the game account stays as it is.
	/// </summary>
	public void SocialLogin(PlatformResultDel _del)
	{
		PlayGamesPlatform.Instance.Authenticate(delegate(bool _bSuccess)
		{
			m_bSocialLoginOn = _bSuccess;
			_del(_bSuccess, null);
		});
	}

	#region Payment
	/// <summary>
	/// Starts a store purchase. A paid purchase answers with the JSON list [purchase data,
	/// signature] that the server checks; a failed or cancelled one answers false.
	/// </summary>
	public void payment(string _productID, string _payload, PlatformResultDel _del)
	{
		if (m_bPaymentWait) return;

		m_bPaymentWait = true;
		m_PaymentDel = _del;
		GoogleIAB.purchaseProduct(_productID, _payload);
	}

	private void purchaseSucceeded(GooglePurchase _purchase)
	{
		m_bPaymentWait = false;
		PlatformResultDel del = m_PaymentDel;
		m_PaymentDel = null;

		if (del != null)
		{
			List<object> result = new List<object>();
			result.Add(_purchase.originalJson);
			result.Add(_purchase.signature);
			del(true, Json.Serialize(result));
		}
	}

	private void purchaseFailed(string _error, int _response)
	{
		m_bPaymentWait = false;
		PlatformResultDel del = m_PaymentDel;
		m_PaymentDel = null;

		if (del != null)
			del(false, _error);
	}

	/// <summary>
	/// 로그인 후 소비되지 않은 결제 확인: purchases paid earlier but never granted (the app closed
	/// before the server answered) are sent to the server again and consumed once it accepts them.
	/// </summary>
	public void CheckConsumPayment()
	{
		GoogleIAB.queryInventory(new string[0]);
	}

	private void queryInventorySucceeded(List<GooglePurchase> _purchases, List<GoogleSkuInfo> _skus)
	{
		for (int i = 0; i < _purchases.Count; i++)
		{
			string productID = _purchases[i].productId;
			NetManager.instance.SendBuyCash(0, _purchases[i].originalJson, _purchases[i].signature, delegate(Dictionary<string, object> _data)
			{
				GoogleIAB.consumeProduct(productID);
				UserMain.instance.set_UserData(_data, true);
			});
		}
	}

	/// <summary>
	/// Store price of a product: [price text, currency code, price in micros], or null when the
	/// store has not given one.
	/// </summary>
	public List<object> getCashPrice(string _productID)
	{
		return PlatformNativeExtension.Instance.getProductPrice(_productID);
	}
	#endregion
}
