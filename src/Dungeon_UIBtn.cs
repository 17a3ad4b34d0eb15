/*
 * Dungeon map button that follows a map object. setBtn copies the position and scale of the
 * object's first child. For one second after setBtn or updateBtn, Update snaps the button back to
 * that position and turns its parent to the main camera rotation. updateBtn switches between the
 * locked and unlocked looks.
 */
using UnityEngine;

public class Dungeon_UIBtn : MonoBehaviour
{
	public tk2dSprite m_backSprite;
	public tk2dSprite m_titleText;
	public GameObject m_pLockObj;
	public tk2dTextMesh m_lockLvText;

	GameObject m_obj;
	Transform m_Trans;
	Vector3 m_pos;
	GameObject m_pEffObj;
	float m_nCheckTime;
	
	public void setBtn(Transform _pObj, GameObject effObj, DungeonMapType _type)
	{
		m_Trans = transform;
		m_pEffObj = effObj;
		
		m_pos = _pObj.GetChild(0).position;
		m_Trans.localScale	= _pObj.GetChild(0).lossyScale;
		
		m_titleText.SetSprite(TextData.getSpriteName(TextData.DungeonMain, (int)_type));
		
		m_obj = _pObj.gameObject;
		
		m_nCheckTime = 0;
	}

	void Update ()
	{
		if(m_nCheckTime < 1)
		{
			m_nCheckTime += Time.deltaTime;
			if(m_Trans != null && m_pos != m_Trans.position)
			{
				m_Trans.position = m_pos;
				m_Trans.parent.rotation = CameraManager.instance.mainCameraRot;
			}
		}
	}
	
	public GameObject UIObj		{	get { return m_obj; }	}
	
	public void updateBtn(int nLockLv)
	{
		m_nCheckTime = 0;
		
		// A positive lock level shows the lock text, the off sprite and the disabled color; a
		// negative one looks unlocked but keeps the effect hidden.
		m_pLockObj.SetActive(nLockLv > 0);
		if(nLockLv > 0)
		{
			m_lockLvText.text = string.Format(TextData.StatInfoText[16], nLockLv);
		}

		m_backSprite.SetSprite( (nLockLv > 0) ? TextData.DungeonMain_off : TextData.DungeonMain_on );
		m_titleText.color	= (nLockLv > 0) ? DefineClass.DisableDungeonColor : Color.white;
		
		if(m_obj != null)
		{
			m_obj.renderer.material.color = (nLockLv > 0) ? DefineClass.DisableDungeonColor : Color.white;
		}
		
		if(m_pEffObj != null)
		{
			m_pEffObj.SetActive(nLockLv==0);
		}
	}

}
