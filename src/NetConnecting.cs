/*
 * Turns the target by a -30 degree z step each time more than 0.4 seconds have built up, giving a
 * ticking wait indicator.
 */
using UnityEngine;

// 네트워크 응답 대기 상태 비쥬얼
public class NetConnecting : MonoBehaviour {
	
	public Transform			rotateRot;		// 회전 객체
	
	private Vector3 			connectRotatePos = new Vector3 (0.0f,0.0f,-30.0f);
	
	private float 				rotateCount;

	void Update()
	{
		rotateCount += Time.deltaTime;
		
		if (rotateCount > 0.4f) 
		{
			rotateRot.Rotate(connectRotatePos);
			rotateCount = 0.0f;
		}
	}
}
