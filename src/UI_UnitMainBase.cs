/*
 * Defines a MonoBehaviour base whose three virtual methods, Initialize, Release and Refresh, do
 * nothing here. Unit panel subclasses override them, so a caller can drive any of those panels
 * through the same three calls.
 */
using UnityEngine;


public class UI_UnitMainBase : MonoBehaviour
{

	//--------------------------------------------------------------------------------
	// 초기화..
	//--------------------------------------------------------------------------------
	virtual public void Initialize()
	{
	
	}
	
	//--------------------------------------------------------------------------------
	// 해제..
	//--------------------------------------------------------------------------------
	virtual public void Release()
	{
	
	}
	
	//--------------------------------------------------------------------------------
	// 갱신..
	//--------------------------------------------------------------------------------
	virtual public void Refresh()
	{
	
	}
}
