/*
 * Popup that lists blocked users. On Start it wires its buttons, builds one row per entry in
 * NetSockets.instance.BlockList and springs the window open to full scale. The mask, the close
 * button, or any frame while a tutorial is playing runs the closing animation, and the object is
 * destroyed when that animation completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chatting_BlockList : MonoBehaviour
{
	public Transform ScrollParent;
	public GameObject Prefab_BlockUserListItem;
	public tk2dUITextInput m_InputText;
	public tk2dUIScrollableArea ScrollArea;
	public tk2dUIItem m_BlockAddUserBtn;
	public tk2dUIItem m_OutBtn;
	public tk2dUIItem m_Mask;
	public GameObject m_Window;

	private List<BlockListItem> m_LisItem = new List<BlockListItem>();

	void Start()
	{		
		transform.localPosition = new Vector3(-2000.0f,0f,-1200.0f);
		m_BlockAddUserBtn.OnClick += BtnEventBlockListAddUser;
		m_Mask.OnClick += OutEvent;
		m_OutBtn.OnClick += OutEvent;

		CreateBlockUserList();
		AnimateScale.Do(m_Window, EZAnimation.ANIM_MODE.FromTo, DefineClass.g0_1Vector, Vector3.one, new EZAnimation.Interpolator(EZAnimation.spring), 0.3f);
	}

	void Update()
	{
		if(TutoManager.instance.IsPlay)
			OutEvent();
	}

	public void CreateBlockUserList()
	{
		// Every existing row is destroyed before rebuilding, so calling this again never leaves
		// duplicate rows.
		for(int i=0; i<m_LisItem.Count; ++i)
		{
			Destroy(m_LisItem[i].gameObject);
		}
		m_LisItem.Clear();

		foreach(KeyValuePair<long, string> inviteInfo in NetSockets.instance.BlockList)
		{
			GameObject Obj = Instantiate(Prefab_BlockUserListItem) as GameObject;
			Transform tr = Obj.transform;
			tr.parent = ScrollParent;
			tr.localScale = Vector3.one;
			// Rows stack downward 85 units apart from y 205, using the count before this row is
			// added. The third row (count 2) lands at 205 - 170 = 35.
			tr.localPosition = new Vector3(0,205f+-85f*m_LisItem.Count,-14);
			BlockListItem item = Obj.GetComponent<BlockListItem>();
			item.SetUI(this,inviteInfo.Key,inviteInfo.Value);
			m_LisItem.Add(item);
		}
		// Content length is one row longer than the rows themselves. Three rows give 85 * 3 + 85 =
		// 340, and an empty list still gives 85.
		ScrollArea.ContentLength = 85f*m_LisItem.Count + 85f;
	}

	void BtnEventBlockListAddUser()
	{
		string inText = m_InputText.Text;
		if(inText.Length == 0){
		}
		else if(inText.Length > 60){
		}
		else{
		}
	}

	void OutEvent()
	{
		AnimateScale.Do(m_Window, EZAnimation.ANIM_MODE.FromTo, Vector3.one, Vector3.zero, new EZAnimation.Interpolator(EZAnimation.spring), 0.2f, 0,
			null, new EZAnimation.CompletionDelegate(AnimateComDel));
	}

	void AnimateComDel(EZAnimation _anim)
	{
		Destroy(gameObject);
	}
}
