/*
 * Shows a guild member's representative unit, name, power and optional level, with a button to
 * encourage them. A click compares the guild's used count with the VIP table limit and then opens
 * an encourage window loaded from Resources under the current UI. That window reports back through
 * possible_Encourage, which sets the button's visibility and then calls the delegate given to
 * set_Data.
 */
using UnityEngine;

public class EncourageListItem : MonoBehaviour 
{
	private GuildUserData m_UserData;
	private Unit_IconObj m_UnitIcon;

	public Transform m_UnitIconTr;
	public TextMesh m_UserName;
	public TextMesh m_PowerNum;
	public TextMesh m_userLv;
	public tk2dUIItem m_EncourageBtn;

	/// <summary>
	/// Called by possible_Encourage directly, so set_Data must have run first.
	/// </summary>
	private voidDel m_Del;

	#region Property
	public GuildUserData userData
	{
		get{	return m_UserData;	}
	}
	#endregion
	//============================================================
	// Unity Func.
	//============================================================
	// Use this for initialization
	void Start()
	{
		m_EncourageBtn.OnClick += Encourage;
	}
	
	public void set_Data(GuildUserData _data , voidDel _del)
	{
		m_UserData = _data;
		m_Del = _del;

		m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, Vector3.zero);
		m_UnitIcon.set_UnitData(_data.guildUnitData.unitData);
		
		m_UserName.text = _data.userNick;
		m_PowerNum.text = _data.guildUnitData.unitData.power.ToString();
		
		// The level field may be unassigned; the null check skips it.
		if (m_userLv != null)
			m_userLv.text = _data.userLv.ToString();
	}
	
	//============================================================
	// Network
	//============================================================
	//응원 가능의 경우에만 버튼 생성하므로  버튼 사라짐.
	public void possible_Encourage(bool _isPossible)
	{
		// Hides the button when encouraging is no longer possible, then lets the owner react
		// through the delegate.
		m_EncourageBtn.gameObject.SetActive(_isPossible);
		m_Del();
	}
	
	//============================================================
	// UI Function.
	//============================================================
	private void Encourage()
	{
		// Allowed while encourageUseCnt is below worshipCnt for the user's VIP level, e.g. with a
		// limit of 3, counts 0 to 2 open the window and 3 shows a popup.
		if (GuildManager.instance.myGuildData.encourageUseCnt < TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).worshipCnt)
		{
			GameObject EncourageWindow = Instantiate(Resources.Load("UI_RH/GuildUI/EncourageWindow")) as GameObject;
			EncourageWindow _winObj = EncourageWindow.GetComponent<EncourageWindow>();
			_winObj.Initialize(m_UserData.userID, possible_Encourage); // 유저 응원창을 띄움
			// The window is instantiated at the root and then parented to the current UI base.
			EncourageWindow.transform.parent = UIManager.instance.NowUiBase().transform;
		}
		else
		{
			PopUpManager.instance.addTimePopDialog(TextData.PopUpText[78]);
		}
	}
	
	public void Release()
	{
		if (m_UnitIcon != null)
			m_UnitIcon.Release();
	}
}
