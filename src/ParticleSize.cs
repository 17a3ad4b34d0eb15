/*
 * Rescales the start size, start speed and gravity of the child particle systems and sets their
 * start colour. The systems are found on first use and then cached.
 */
using UnityEngine;

public class ParticleSize : MonoBehaviour {
	private ParticleSystem[]	parSys;
	public float	size = 1.0f;
	
	private float changeSize = 1.0f;

	void Awake()
	{
	}

	public void SetSize()
	{
		if(changeSize != 1.0f)
		{
			if(parSys == null) parSys = gameObject.GetComponentsInChildren<ParticleSystem>();
			for(int i = 0; parSys.Length > i; ++i)
			{
				parSys[i].startSize *= changeSize;
				parSys[i].startSpeed *= changeSize;
				parSys[i].gravityModifier *= changeSize;
			}
		}
	}

	public void SetColor(Color _color)
	{
		if(parSys == null) parSys = gameObject.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; parSys.Length > i; ++i)
		{
			parSys[i].startColor = (_color);
		}
	}

	public void SetSize(float _size)
	{
		// Scales by the ratio to the current size, so successive calls compound correctly: from
		// size 1, setting 2 multiplies by 2, and then setting 3 multiplies by 1.5.
		changeSize = _size / size;
		size = _size;
		SetSize();
	}
}
