/// <summary>
/// One queued web request: its type, its values and the delegates that get the reply.
/// </summary>
public class NetData
{
	public NetRequest type;
	public PacketForm data;
	public netReceiveDataDel del;
	public netReceiveDataDel resultDel;

	public NetData(NetRequest _type, PacketForm _data, netReceiveDataDel _del)
	{
		type = _type;
		data = _data;
		del = _del;
	}

	public NetData(NetRequest _type, PacketForm _data, netReceiveDataDel _del, netReceiveDataDel _resultDel)
	{
		type = _type;
		data = _data;
		del = _del;
		resultDel = _resultDel;
	}

	public void Destroy()
	{
		data = null;
		del = null;
		resultDel = null;
	}
}
