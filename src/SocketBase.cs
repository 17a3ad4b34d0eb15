using UnityEngine;

using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Socket client base: received packets are queued for the main thread, and sends go through a
/// queue throttled to one send every 0.1 seconds.
/// </summary>
public class SocketBase : MonoBehaviour
{
    protected Socket ClientSorket;
	private float ConnectTimer = 0.0f;
	
    protected byte[] LastSendByte = null;
	
	public ByteQue SendQue = new ByteQue();
    /// <summary>
    /// Starts one second in the past so the first send goes out at once instead of being queued.
    /// </summary>
    private DateTime SendTimer = (DateTime.Now).AddSeconds(-1);
    private int ReSendCnt = 0;

	/// <summary>
	/// Filled from the async receive callback thread, so every access has to lock this queue.
	/// </summary>
	public Queue<NETPACKET> ReceiveDataList   = new Queue<NETPACKET>();
	
	private byte[] ReceiveByte = new byte[ReceiveByteLenth];
	private const int ReceiveByteLenth = 2048;
	// Bytes at the start of ReceiveByte that began a packet the last read cut off.
	private int ReceiveKeptLenth = 0;
	int GameDataCnt = 0;

	public bool ConnectCheck() {
		bool result = true;
		// False when there is no socket or it reports not connected.
		if (ClientSorket == null || ClientSorket.Connected != result) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Resets the keep-alive timer; every outgoing message calls this, so a check is only sent
	/// after 10 seconds with no traffic.
	/// </summary>
	public void NetConnectInit() {
		ConnectTimer = 0;
	}

    /// <summary>
    /// Call once per frame: it drains the send queue and sends CON_CHECK after 10 idle seconds.
    /// </summary>
    public void NetConnectCheck()
    {
		if (!ConnectCheck ()) {
			return;
		}

		ConnectTimer += Time.deltaTime;

		this.UdpateSend ();// SendQueue Check!!

		if (10.0f <= ConnectTimer)
		{
			NetConnectInit ();

			SendMessage(NETKIND.CON_CHECK);
		}
	}

    protected void BeginReceive()
    {
        try {
			// The buffer past the kept bytes is zeroed before each receive; the next read lands after them.
			ResetReceiveByte();
			ClientSorket.BeginReceive(ReceiveByte, ReceiveKeptLenth, ReceiveByteLenth - ReceiveKeptLenth, SocketFlags.None, new AsyncCallback(EndNetRecive), ClientSorket);
		} catch  {
			NetClose ();
		}
    }

    // EventHandle
    private void EndNetRecive(IAsyncResult _ar)
    {
        try
        {
            // Runs on a socket thread, so it must not touch Unity objects.
            // A late callback of a socket already closed and replaced by a reconnect must not take the new one's place.
            if (ClientSorket != _ar.AsyncState) return;
			if(!ConnectCheck()) {
				NetClose();
				return;
			}
			
			int size = 0;
            size = ClientSorket.EndReceive(_ar);
	
            // A zero-byte receive means the peer closed the connection.
            if (0 < size)
            {
				// One read can hold several packets sent back to back (TCP keeps no bounds between them): each is queued,
				// and a packet cut off at the end is kept for the next read.
				size += ReceiveKeptLenth;
				int offset = 0;
				for (; offset + NETPACKET.HeaderSize <= size; ) {
				int len = Math.Max(BitConverter.ToInt32(this.ReceiveByte, offset), NETPACKET.HeaderSize);
				if (offset + len > size) break;
				byte[] one = new byte[len];
				NETPACKET receivePack = new NETPACKET();
				lock (this.ReceiveByte) {
					Buffer.BlockCopy(this.ReceiveByte, offset, one, 0, one.Length);
					receivePack.SetData(one);
				}
				offset += len;
				
				lock (this.ReceiveDataList) {
					this.ReceiveDataList.Enqueue(receivePack);
				}
				}
				ReceiveKeptLenth = size - offset;
				Buffer.BlockCopy(this.ReceiveByte, offset, this.ReceiveByte, 0, ReceiveKeptLenth);
								
				// Re-arms the receive only after the packet is queued, so the buffer is not
				// overwritten while it is being copied.
				BeginReceive();
			}
			else {
				NetClose();
			}
        }
        catch
        {
			NetClose();
        }
    }

	private void ResetReceiveByte()
	{
		lock (this.ReceiveByte) {
			for (int i = ReceiveKeptLenth; i < this.ReceiveByte.Length; ++i) {
				this.ReceiveByte[i] = 0;
			}
		}
	}

	public virtual void NetClose()
    {
        if (this.ClientSorket != null)
        {
            if (this.ClientSorket.Connected)
            {
                this.ClientSorket.Close();
            }
            ClientSorket = null;
        }
        ReceiveKeptLenth = 0;
    }
	
	// EventHandle
	public void BeginSend(byte[] _byteData) {
		try{
			// Blocks further sends for 0.1 seconds; sends made during that window go to SendQue.
			this.SendTimer = (DateTime.Now).AddSeconds(0.1f); // Delay TIme!!

			SocketError sError = SocketError.Success;
			ClientSorket.BeginSend(_byteData, 0, _byteData.Length, SocketFlags.None, out sError, new AsyncCallback(SendCallBack), ClientSorket); 

			//Just Memory Address Compare!!(_byteData != LastSendByte)//
			if(LastSendByte != _byteData) {
				LastSendByte = _byteData;
				ReSendCnt = 0;
			}

			if (sError != SocketError.Success) {
				UnityEngine.Debug.LogError("NetSocket BeginSend errorCode : " + sError);
			}
		}catch(Exception e) {
			UnityEngine.Debug.Log("SocketLib.BeginSend()== " + e);
		}
	}
	
	// EventHandle
	private void SendCallBack(IAsyncResult iar) {
		SocketError sError = SocketError.Success;
		Socket sock = (Socket) iar.AsyncState;
        int sent = sock.EndSend(iar, out sError);

		if (sError != SocketError.Success) {
			UnityEngine.Debug.LogError("NetSocket SendCallBack errorCode : " + sError);
		}
	}

	//1. Update!!//
	public void UdpateSend ()
	{
		try {
			if (this.SendQue.Count == 0) {
				return;
			}
			
			// CallBack In TimeCheck//
			if (this.SendTimer > DateTime.Now) {
				return;
			}
			
			this.BeginSend(this.SendQue.Dequeue());
		}catch(Exception e) {
			UnityEngine.Debug.Log("SocketLib.UdpateSend()== " + e);
		}
	}
	
	//2. AddSend (true == CallBack Quling!!, false == BeginSend)//
	private void QueAddSendByte (byte[] _data)
	{
		try {
			if(this.SendTimer > DateTime.Now) {
				this.SendQue.Enqueue(_data);
			}else {
				this.BeginSend(_data);
			}
		}catch(Exception e) {
			UnityEngine.Debug.Log("SocketLib.QueAddSendByte()== " + e);
		}
	}
	
	public void SendMessage(NETPACKET _packet)
	{
		// SendMessage does nothing without a live connection, so messages are lost rather than
		// queued.
		if(!ConnectCheck()) return;

		if (this.ClientSorket != null)
		{
			byte[] data = _packet.SendData ();
			this.QueAddSendByte (data);
		}
		else
		{
			Console.WriteLine ("Connect Send Fail !!!!!!!!!!!!!!");
		}
	}
	
	public void SendMessage(NETKIND _kind)
	{
		this.SendMessage (_kind, 0, new byte[0]);
	}
    
	public void SendMessage(NETKIND _kind, int _lenth, byte[] _msg)
    {
        if(!ConnectCheck()) return;

		NetConnectInit ();

		if (this.ClientSorket != null)
        {
			NETPACKET message = new NETPACKET ();
			message.Kind = _kind;
			message.Message = NETPACKET.ArrayCopy (_msg, _lenth);
			
			this.SendMessage (message);
        }
		else
		{
			Console.WriteLine ("Connect Send Fail !!!!!!!!!!!!!!");
		}
    }
	
	public void RetrySendLastByteData () {
		if(LastSendByte == null) return;

		// Allows two resends of the same array; the post-increment means the third call and later
		// calls return.
		if(ReSendCnt++ >= 2) { return; }// Sned CallBack Error!!//

		NETPACKET netPacket = new NETPACKET();
		netPacket.SetData(LastSendByte);

		// ReSend When Socket SendError //
		switch(netPacket.Kind) {
		case NETKIND.CHANEL_MESSAGE :
		case NETKIND.GUILD_MESSAGE :
		case NETKIND.USER_SECRET_TALK :
		case NETKIND.SHOUT_MESSAGE :
			return;
		}

		this.QueAddSendByte (LastSendByte);
	}
}
