// Stand-in for 2D Toolkit's tk2dUITweenItem: a button that shrinks while pressed and comes back on release.
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUITweenItem")]
public class tk2dUITweenItem : MonoBehaviour
{
	public Vector3 onDownScale = new Vector3(0.9f, 0.9f, 0.9f);

	tk2dUIItem uiItem;
	Vector3 m_UpScale;
	bool m_bDown = false;

	void OnEnable()
	{
		uiItem = GetComponent<tk2dUIItem>();
		if (uiItem != null)
		{
			uiItem.OnDown += ButtonDown;
			uiItem.OnRelease += ButtonRelease;
		}
	}

	void OnDisable()
	{
		if (uiItem != null)
		{
			uiItem.OnDown -= ButtonDown;
			uiItem.OnRelease -= ButtonRelease;
		}
		ButtonRelease();
	}

	void ButtonDown()
	{
		if (m_bDown)
			return;
		m_bDown = true;
		m_UpScale = transform.localScale;
		// The scale jumps at once in this stub, whereas 2D Toolkit's tk2dUITweenItem tweens it
		// over time.
		transform.localScale = Vector3.Scale(m_UpScale, onDownScale);
	}

	void ButtonRelease()
	{
		if (!m_bDown)
			return;
		m_bDown = false;
		transform.localScale = m_UpScale;
	}
}
