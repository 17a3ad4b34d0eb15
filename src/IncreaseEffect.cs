/*
 * Grows a sphere collider's radius by m_nSpeed units per second until it reaches maxScale,
 * resizing every child particle system to match. Start records the first radius and each particle
 * system's start size, and Update multiplies each recorded size by the current radius over that
 * first radius.
 */
using UnityEngine;

public class IncreaseEffect : MonoBehaviour {
	public ParticleSystem[] particles;
	public float[] particleStartSize;
	public float scale;
	public SphereCollider col;
	public int maxScale = 30;
	public int m_nSpeed = 4;
	
	
	void Start () {
		particles = transform.GetComponentsInChildren<ParticleSystem>();
		scale = col.radius;
		if (particles.Length > 0) {
			particleStartSize = new float[particles.Length];
			int rr = 0;
			for(int i = 0; i < particles.Length; i ++) {
				particleStartSize[rr++] = particles[i].startSize;
			}
		}
	}
	
	
	void Update () {
		if(col.radius < maxScale) {
			// With a first radius of 5 and m_nSpeed 4, the radius reaches 30 after about 6.25
			// seconds and particles are then six times their recorded size. The last step can go
			// slightly past maxScale.
			col.radius += Time.deltaTime * m_nSpeed;
			int rr = 0;
			for(int i = 0; i < particles.Length; i ++) {
				particles[i].startSize = particleStartSize[rr++] * (col.radius / scale);
			}
		}
	}
}
