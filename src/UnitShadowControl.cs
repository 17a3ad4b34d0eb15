/*
 * At Start, if footStemTrans is set, reparents this object to it and moves it to that transform's
 * origin.
 */
using UnityEngine;

public class UnitShadowControl : MonoBehaviour {
	
	private Transform		m_Trans = null;
	public	Transform		footStemTrans = null;
	public	Vector3			pos = Vector3.zero;
	
	void Start()
	{
		if(footStemTrans != null)
		{
			this.transform.parent = footStemTrans;
			this.transform.localPosition = Vector3.zero;
		}
	}
}
