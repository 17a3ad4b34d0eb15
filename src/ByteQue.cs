using System.Collections.Generic;

/// <summary>
/// Queue of whole packets waiting to be sent, oldest first.
/// </summary>
public class ByteQue
{
	private Queue<byte[]> m_Que = new Queue<byte[]>();

	public int Count
	{
		get { return m_Que.Count; }
	}

	public void Enqueue(byte[] _data)
	{
		m_Que.Enqueue(_data);
	}

	public byte[] Dequeue()
	{
		return m_Que.Dequeue();
	}

	public void Clear()
	{
		m_Que.Clear();
	}
}
