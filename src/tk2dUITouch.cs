using UnityEngine;

/// <summary>
/// Just like Unity's native Touch class, but also for mouse pointer. Primarily used in tk2dUIManager.
/// </summary>
public struct tk2dUITouch  {

	/// <summary>
	/// The default fingerId when using the mouse pointer.
	/// </summary>
	public const int MOUSE_POINTER_FINGER_ID = 9999;

	/// <summary>
	/// Constructor.
	/// </summary>
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) {
		// A struct constructor must assign all five properties. default(tk2dUITouch) skips this
		// and gives phase Began and fingerId 0, which is a real finger ID.
		this.phase = _phase;
		this.fingerId = _fingerId;
		this.position = _position;
		this.deltaPosition = _deltaPosition;
		this.deltaTime = _deltaTime;
	}
	
	/// <summary>
	/// Constructor.
	/// </summary>
	public tk2dUITouch(Touch touch) {		
		// Only these five values from Touch are kept; tapCount and the rest are dropped.
		this.phase = touch.phase;
		this.fingerId = touch.fingerId;
		this.position = touch.position;
		this.deltaPosition = touch.deltaPosition;
		this.deltaTime = touch.deltaTime;
	}

	/// <summary>
	/// The phase of the touch. Just like Unity's native Touch.phase property
	/// </summary>
	public TouchPhase phase { get; private set; }

	/// <summary>
	/// Finger ID.
	/// </summary>
	public int fingerId { get; private set; }

	/// <summary>
	/// The 2D position of the touch.
	/// </summary>
	public Vector2 position { get; private set; }

	/// <summary>
	/// The delta position since the last movement event.
	/// </summary>
	public Vector2 deltaPosition { get; private set; }

	/// <summary>
	/// The delta time since the last movement event.
	/// </summary>
	public float deltaTime { get; private set; }

	/// <summary>
	/// Override for ToString(). For debugging.
	/// </summary>
	public override string ToString() {
		// A fresh touch prints like "Began,0,(10.0, 20.0),(0.0, 0.0),0".
		return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
	}
}
