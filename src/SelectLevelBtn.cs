/*
 * Level button that tells a tap from a drag. Pressing starts watching input, and a horizontal move
 * of 20 pixels or more cancels the tap. Release stops watching and calls the stored delegate with
 * the button's index only if the tap survived.
 */
using UnityEngine;

public class SelectLevelBtn : MonoBehaviour {
	public tk2dUIItem m_Btn;
	public tk2dTextMesh m_LevelText;

	private int m_nIndex;
	private Delegate_Int m_Del;
	
	void Start()
	{
		m_Btn.OnDown += Touch_Down;
		m_Btn.OnRelease += Touch_Release;
	}
	
	public void set_Init(int _index, Delegate_Int _del)
	{
		m_nIndex = _index;
		m_Del = _del;
	}
	
	private bool bTouch = false;
	private Vector3 touchStartPos = new Vector3();
	
	private void Touch_Down()
	{
		bTouch = true;
		touchStartPos = Input.mousePosition;
		tk2dUIManager.Instance.OnInputUpdate += Touch_Move;
	}
	
	private void Touch_Move()
	{
		if (bTouch == true)
		{
			float pos = Mathf.Abs (touchStartPos.x - Input.mousePosition.x);
			if (20 <= pos)
			{
				bTouch = false;
			}
		}
	}
	
	private void Touch_Release()
	{
		tk2dUIManager.Instance.OnInputUpdate  -= Touch_Move;
		
		if(bTouch == true)
		{
			if(m_Del != null)
			{
				m_Del(m_nIndex);
			}
		}
	}
}
