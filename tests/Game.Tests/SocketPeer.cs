using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's socket server's part, played by a second client of the echo stand-in: it reads what the
// game sends and writes packets in the layout the game reads.
public sealed class SocketPeer : IDisposable
{
	readonly TcpClient m_Client;
	readonly List<byte> m_Buffer = new List<byte>();
	readonly List<NETPACKET> m_Got = new List<NETPACKET>();
	readonly byte[] m_Msg = new byte[NETPACKET.MaxPacketSize];
	int m_Len;

	// The socket runs on the wall clock: frames run while waiting.
	public static bool WaitReal(Func<bool> cond, int ms = 3000)
	{
		return FrameLoop.RunUntil(() => { if (cond()) return true; Thread.Sleep(5); return false; }, ms / 5);
	}

	public SocketPeer()
	{
		int clients = GameSession.Server.SocketClientCount;
		m_Client = new TcpClient("127.0.0.1", GameSession.Server.SocketPort);
		Assert.True(WaitReal(() => GameSession.Server.SocketClientCount > clients), "the socket peer did not connect");
	}

	void Pump()
	{
		while (m_Client.Available > 0)
		{
			byte[] b = new byte[m_Client.Available];
			int n = m_Client.GetStream().Read(b, 0, b.Length);
			m_Buffer.AddRange(b.Take(n));
		}
		while (m_Buffer.Count >= NETPACKET.HeaderSize && m_Buffer.Count >= BitConverter.ToInt32(m_Buffer.ToArray(), 0))
		{
			int len = BitConverter.ToInt32(m_Buffer.ToArray(), 0);
			NETPACKET p = new NETPACKET();
			p.SetData(m_Buffer.GetRange(0, len).ToArray());
			m_Got.Add(p);
			m_Buffer.RemoveRange(0, len);
		}
	}

	// The next packet of that kind the game sent, its message read from just after the sender's ID.
	public byte[] Next(NETKIND kind, out int sender, int ms = 3000)
	{
		NETPACKET found = null;
		Assert.True(WaitReal(() => { Pump(); found = m_Got.FirstOrDefault(p => p.Kind == kind); return found != null; }, ms), "no " + kind + " came");
		m_Got.Remove(found);
		sender = BitConverter.ToInt32(found.Message, 0);
		return found.Message.Skip(4).ToArray();
	}

	public byte[] Next(NETKIND kind, int ms = 3000)
	{
		int sender;
		return Next(kind, out sender, ms);
	}

	public void Send(NETKIND kind, byte[] msg, int len)
	{
		byte[] wire = new NETPACKET { Kind = kind, Message = NETPACKET.ArrayCopy(msg, len) }.SendData();
		m_Client.GetStream().Write(wire, 0, wire.Length);
	}

	// Values written in turn into the next message that Send(kind) sends.
	public void Put(params object[] values)
	{
		foreach (object v in values)
		{
			if (v is int i) NETPACKET.InPutByte(m_Msg, ref m_Len, i);
			else if (v is bool b) NETPACKET.InPutByte(m_Msg, ref m_Len, b);
			else if (v is byte y) NETPACKET.InPutByte(m_Msg, ref m_Len, y);
			else NETPACKET.InPutByte(m_Msg, ref m_Len, (string)v);
		}
	}

	public void Send(NETKIND kind)
	{
		Send(kind, m_Msg, m_Len);
		m_Len = 0;
	}

	// MATCH_SET_USER: room state, master slot, count, then per slot user ID, RaidUserData, ready.
	public void SendRoom(RoomState state, int master, params (int id, string nick, int unit, bool ready)[] users)
	{
		Put(0, (int)state, master, users.Length);
		foreach (var u in users)
		{
			Put(u.id, false, (byte)20, u.nick, false, u.unit);
			if (u.unit != 0)
			{
				foreach (int v in new[] { u.unit, 10, 1, 1, 1, 1, 1, 0, 0, 0, 0 })
					Put(v);
			}
			Put(u.ready);
		}
		Send(NETKIND.MATCH_SET_USER);
	}

	public void Dispose() { m_Client.Dispose(); }
}
