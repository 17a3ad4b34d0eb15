using UnityEngine;

/// <summary>
/// 오브젝트의 로컬 크기, 위치, 회전 트윈을 꺼낸다. 같은 오브젝트의 같은 종류는 하나뿐이라 새로 set 하면 앞의 것을 대신한다.
/// </summary>
public class TransAni
{
	public static Trans Scale(GameObject _obj)
	{
		return TransManager.instance.Get(_obj, true).Scale;
	}

	public static Trans position(GameObject _obj)
	{
		return TransManager.instance.Get(_obj, true).position;
	}

	public static Trans Rotate(GameObject _obj)
	{
		return TransManager.instance.Get(_obj, true).Rotation;
	}
}
