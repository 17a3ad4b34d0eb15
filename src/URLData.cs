/*
 * Holds static network settings and builds request URLs. Server address, session fields and
 * version constants live in shared static fields; getURL joins the server address, a category name
 * and the request name, and LastPlayServer persists the last server index in PlayerPrefs.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.GZip;

public class URLData
{
    public const int Game_SubVer = 1;

    public const int GAME_VERSION = 5;
    public const float TimeOutMaxTime = 20f;

    //플레이스토어 URL(Android)
    public static string MarketURL;
    //개인정보취급방침 URL
    public static string TermsUrl;

    public static ServerData ServerData;

    //서버 URL
    public static string WebServerURL;

    //baseURL
    public static string m_BaseURL = "http://game-control.example/GetServerList.php";
    public static string m_BaseURLDev = "http://203.0.113.29/CNmon/GetServerList.php";

    private static string LPServerKey = "LPServer";

    //게임URL 
    public static string BaseURL
    {
        get
        {
            return m_BaseURL;
        }
    }

    public static string PNID = string.Empty;
    public static string SessionID = string.Empty;

    // URL Format : 각 데이터는 Token으로 구분하자.
    public static string BaseURLFormat = "{0}/{1}/{2}/";

    //완성된 Request URL을 담는 변수
    public static StringBuilder urlBuilder = new StringBuilder(128);
    public static StringBuilder keyString = new StringBuilder(32);

    public static string[] categoryName = { "", "DRF", "Info", "Member", "User", "Inven", "Game", "Shop", "Payment", "Rank", "Guild", "Evdafen", "Alba", "Tap", "Bro", "Board" };

    public static OS SystemOS
    {
        get
        {
            // Always reports AOS regardless of the device.
            return OS.AOS;
        }
    }

    /// <summary>
    /// The category is the request's enum value divided by 100 and the last segment is the enum
    /// name. Example: value 305 picks index 3, "Member", giving WebServerURL/Member/&lt;name&gt;/.
    /// The shared builder is cleared first so earlier results don't carry over.
    /// </summary>
    public static string getURL(NetRequest _type)
    {
        urlBuilder.Remove(0, urlBuilder.Length);
        urlBuilder.AppendFormat(BaseURLFormat, WebServerURL, categoryName[(int)_type / 100], _type.ToString());
        return urlBuilder.ToString();
    }

    /// <summary>
    /// Returns the enum member's name through the shared builder.
    /// </summary>
    public static string getKey(NetJsonKey key)
    {
        keyString.Remove(0, keyString.Length);
        keyString.Append(key.ToString());
        return keyString.ToString();
    }

    public static int LastPlayServer
    {
        // Returns 0 when no server has been saved yet.
        get { return PlayerPrefs.HasKey(LPServerKey) ? PlayerPrefs.GetInt(LPServerKey) : 0; }
        set { PlayerPrefs.SetInt(LPServerKey, value); }
    }
}
