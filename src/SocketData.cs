/// <summary>
/// Holds the server IP and port as static properties shared by all callers, with no checks when
/// they are set.
/// </summary>
public class SocketData
{
	private static string m_ServerIP = string.Empty;
	private static int m_ServerPort = 0;
	
	public static string ServerIp
	{
		get { return m_ServerIP; }
		set { m_ServerIP = value; }
	}
	
	public static int ServerPort
	{
		get { return m_ServerPort; }
		set { m_ServerPort = value; }
	}
}
