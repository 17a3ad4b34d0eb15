/*
 * Builds and parses the byte frames of socket packets. SetData splits a received buffer into Kind
 * and Message, and SendData puts the header back in front of Message. The static InPutByte and
 * OutPutVariable overloads each advance a shared index by the width of their type. For that reason
 * the writer and the reader must handle the same types in the same order, and the caller must size
 * the buffer.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// One socket packet. Layout (little-endian): int total length (header + message), int kind, then
/// the message bytes. Values inside the message are written with InPutByte and read back in the
/// same order with OutPutVariable; a string is a ushort byte count followed by its UTF-8 bytes.
/// </summary>
public class NETPACKET
{
	/// <summary>
	/// The header is two ints: the total length, then the kind.
	/// </summary>
	public const int HeaderSize = 8;
	public const int MaxPacketSize = 2048;

	private NETKIND m_Kind = NETKIND.NONE;
	private byte[] m_Message = new byte[0];

	public NETKIND Kind
	{
		get { return m_Kind; }
		set { m_Kind = value; }
	}

	public byte[] Message
	{
		get { return m_Message; }
		// A null message becomes an empty array, so SendData and SetData always work with a real
		// array.
		set { m_Message = (value == null) ? new byte[0] : value; }
	}

	/// <summary>
	/// Reads one packet from the start of _data; the length in the header says how many bytes
	/// belong to it, the rest of the buffer is ignored.
	/// </summary>
	public void SetData(byte[] _data)
	{
		int nTotal = BitConverter.ToInt32(_data, 0);
		// A length shorter than the header or longer than the buffer is treated as header-only; a
		// header saying 300 in a 200-byte buffer gives an empty message.
		if (nTotal < HeaderSize || nTotal > _data.Length)
			nTotal = HeaderSize;

		m_Kind = (NETKIND)BitConverter.ToInt32(_data, 4);
		m_Message = new byte[nTotal - HeaderSize];
		Buffer.BlockCopy(_data, HeaderSize, m_Message, 0, m_Message.Length);
	}

	public byte[] SendData()
	{
		byte[] data = new byte[HeaderSize + m_Message.Length];
		int index = 0;
		// The length written counts the header too, so a 12-byte message gives 20.
		InPutByte(data, ref index, data.Length);
		InPutByte(data, ref index, (int)m_Kind);
		Buffer.BlockCopy(m_Message, 0, data, index, m_Message.Length);
		return data;
	}

	/// <summary>
	/// Returns a new array holding the first _lenth bytes of _src.
	/// </summary>
	public static byte[] ArrayCopy(byte[] _src, int _lenth)
	{
		byte[] data = new byte[_lenth];
		Buffer.BlockCopy(_src, 0, data, 0, _lenth);
		return data;
	}

	#region InPutByte
	private static void InPutBytes(byte[] _data, ref int _index, byte[] _value)
	{
		Buffer.BlockCopy(_value, 0, _data, _index, _value.Length);
		_index += _value.Length;
	}

	public static void InPutByte(byte[] _data, ref int _index, int _value)		{ InPutBytes(_data, ref _index, BitConverter.GetBytes(_value)); }
	public static void InPutByte(byte[] _data, ref int _index, short _value)	{ InPutBytes(_data, ref _index, BitConverter.GetBytes(_value)); }
	public static void InPutByte(byte[] _data, ref int _index, ushort _value)	{ InPutBytes(_data, ref _index, BitConverter.GetBytes(_value)); }
	public static void InPutByte(byte[] _data, ref int _index, long _value)		{ InPutBytes(_data, ref _index, BitConverter.GetBytes(_value)); }
	public static void InPutByte(byte[] _data, ref int _index, float _value)	{ InPutBytes(_data, ref _index, BitConverter.GetBytes(_value)); }
	/// <summary>
	/// A bool takes one byte: 1 for true, 0 for false.
	/// </summary>
	public static void InPutByte(byte[] _data, ref int _index, bool _value)		{ _data[_index++] = (byte)(_value ? 1 : 0); }
	public static void InPutByte(byte[] _data, ref int _index, byte _value)		{ _data[_index++] = _value; }

	public static void InPutByte(byte[] _data, ref int _index, string _value)
	{
		// A null string is written as an empty one, with a length of 0.
		byte[] str = Encoding.UTF8.GetBytes(_value == null ? string.Empty : _value);
		// The prefix is the UTF-8 byte count, which can differ from the character count.
		InPutByte(_data, ref _index, (ushort)str.Length);
		InPutBytes(_data, ref _index, str);
	}

	public static void InPutByte(byte[] _data, ref int _index, Vector3 _value)
	{
		// Three floats, x, y then z, take 12 bytes in all.
		InPutByte(_data, ref _index, _value.x);
		InPutByte(_data, ref _index, _value.y);
		InPutByte(_data, ref _index, _value.z);
	}
	#endregion

	#region OutPutVariable
	/// <summary>
	/// Widths match the writers: int 4, short 2, ushort 2, long 8, float 4, bool 1, byte 1.
	/// </summary>
	public static void OutPutVariable(byte[] _data, ref int _index, ref int _value)		{ _value = BitConverter.ToInt32(_data, _index); _index += 4; }
	public static void OutPutVariable(byte[] _data, ref int _index, ref short _value)	{ _value = BitConverter.ToInt16(_data, _index); _index += 2; }
	public static void OutPutVariable(byte[] _data, ref int _index, ref ushort _value)	{ _value = BitConverter.ToUInt16(_data, _index); _index += 2; }
	public static void OutPutVariable(byte[] _data, ref int _index, ref long _value)	{ _value = BitConverter.ToInt64(_data, _index); _index += 8; }
	public static void OutPutVariable(byte[] _data, ref int _index, ref float _value)	{ _value = BitConverter.ToSingle(_data, _index); _index += 4; }
	/// <summary>
	/// Any non-zero byte reads back as true.
	/// </summary>
	public static void OutPutVariable(byte[] _data, ref int _index, ref bool _value)	{ _value = _data[_index++] != 0; }
	public static void OutPutVariable(byte[] _data, ref int _index, ref byte _value)	{ _value = _data[_index++]; }

	public static void OutPutVariable(byte[] _data, ref int _index, ref string _value)
	{
		ushort nLen = 0;
		OutPutVariable(_data, ref _index, ref nLen);
		// Decodes exactly nLen bytes, starting right after the two-byte length prefix.
		_value = Encoding.UTF8.GetString(_data, _index, nLen);
		_index += nLen;
	}

	public static void OutPutVariable(byte[] _data, ref int _index, ref Vector3 _value)
	{
		// Because the Vector3 is passed by ref, each component is read straight into the caller's
		// value.
		OutPutVariable(_data, ref _index, ref _value.x);
		OutPutVariable(_data, ref _index, ref _value.y);
		OutPutVariable(_data, ref _index, ref _value.z);
	}
	#endregion
}
