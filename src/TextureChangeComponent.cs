/*
 * Applies a temporary look and state change to a unit for skill commands such as Overheating,
 * BossShield, Zhonya, MonSelect and Petrifying. add_Cmd sets the end time; for a new command type
 * it first undoes the previous one, then swaps the texture or scale and sets the state to Init.
 * Update then does a one-time setup per type, counts the end time down in Run, and removes the
 * component when the time reaches zero. destroy restores scale, materials and the team's base
 * texture.
 */
using UnityEngine;

public class TextureChangeComponent : ComponentBase 
{
	protected float m_fEndTime;

	private SkillCommandType m_cmdType;
	private Texture m_mainTex;
	private Material[] m_baseMatterials;
	private Material m_stonMat;

	/// <summary>
	/// A separate countdown for the Overheating scale-up. Update ticks it outside the state switch,
	/// so it runs whatever the state is.
	/// </summary>
	private float m_nOverheatingTime;

	public TextureChangeComponent(ComponentController _con, SkillCommandType _type, float _nEndTime, float _nOpVal) : base(_con)
	{
		init();
		add_Cmd(_type, _nEndTime, _nOpVal);
	}

	public override void init ()
	{
		comType = ComponentType.TextureChangeComponent;
	}

	public override void InitRound ()
	{
		controller.remove_ComponentInGame(ComponentType.TextureChangeComponent);
		m_State = CompState.End;
	}

	public override void cleanUnit ()
	{
		base.cleanUnit ();
	}

	/// <summary>
	/// Saves the current state, so unpausing resumes Init or Run. While paused, Update skips both
	/// switch cases, but the overheating countdown still runs.
	/// </summary>
	public override void pauseUnit (bool isPause)
	{
		if(isPause)
		{
			m_pauseState = m_State;
			m_State = CompState.Pause;
		}
		else
		{
			m_State = m_pauseState;
		}
	}

	/// <summary>
	/// Undoes only the side effects of the current m_cmdType. It clears the skill-condition flag
	/// for Petrifying and Zhonya. For Petrifying it also puts back the saved materials and returns
	/// the AI from Petrifying to IDLE.
	/// </summary>
	private void remove_Cmd()
	{
		if(m_cmdType == SkillCommandType.Petrifying ||
			m_cmdType == SkillCommandType.Zhonya)
		{
			controller.set_SkillCondiFail(false);
		}

		if(m_cmdType == SkillCommandType.Petrifying)
		{
			if(m_baseMatterials != null && controller.get_Obj() != null)
			{
				//플레이어는 TextData.defaultMonSkinNum 배열번호가 맞지않음.
				SkinnedMeshRenderer skin = controller.get_Obj().GetComponentInChildren<SkinnedMeshRenderer>();
				if(skin != null)
				{
					skin.materials = m_baseMatterials;
				}
			}
			m_baseMatterials = null;

			if(controller.get_AIState() == AIState.Petrifying)
			{
				controller.set_AIState(AIState.IDLE);
			}
		}
	}

	/// <summary>
	/// 몬스터 선택 끝.
	/// </summary>
	public void releaseMonSelect()
	{
		if(m_cmdType == SkillCommandType.MonSelect)
		{
			controller.remove_ComponentInGame(ComponentType.TextureChangeComponent);
			m_State = CompState.End;
		}
    }

	/// <summary>
	/// Repeating the same type only refreshes the timer and sets Run. A different type first undoes
	/// the old one, then applies its texture, scale or AI state, and sets Init so Update does the
	/// one-time setup. BossShield gets 999 seconds, which lasts until removeBossShield zeroes it.
	/// </summary>
	public void add_Cmd(SkillCommandType _type, float _nEndTime, float _nOpVal)
	{
		m_fEndTime = _nEndTime;

		if(_type == SkillCommandType.Overheating)
		{
			m_nOverheatingTime = _nEndTime;
		}
        else if (_type == SkillCommandType.BossShield)
        {
            m_fEndTime = 999f;
        }

		if(m_cmdType != _type)
		{
			remove_Cmd();

			string szResTex = null;
		
			switch(_type)
			{
			case SkillCommandType.Overheating:
				szResTex = TextData.UnitTexRageName;
				if(_nOpVal > 0)
				{
					// Scales from the original scale by a percentage, so _nOpVal 20 gives 1.2
					// times the original.
					TransAni.Scale(controller.get_Obj()).set(controller.get_OriScale*(1+(_nOpVal*0.01f)), 1, new EasingFunction(TransType.spring), 0);
				}
				break;
            case SkillCommandType.BossShield:
            case SkillCommandType.Unbeatable_Gold:
            case SkillCommandType.Zhonya:
			    szResTex = TextData.UnitTexZhonyaName;
			    break;
            case SkillCommandType.MonSelect:
				szResTex = TextData.UnitTexMonSelName;
			    break;
			case SkillCommandType.Petrifying:
				controller.set_AIState(AIState.Petrifying);
				break;
			}
	
			if(_type == SkillCommandType.Petrifying ||
				_type == SkillCommandType.Zhonya)
			{
				controller.set_SkillCondiFail(true);
			}

			// Petrifying leaves szResTex null, so no texture is loaded here; its rock materials
			// are set in Update instead.
			if(string.IsNullOrEmpty(szResTex) == false)
			{
				Texture tex = Resources.Load(szResTex) as Texture;
				if(tex != null)
				{
					UtilMain.ChangeMaterialTexture(controller.get_Obj(), TextData.UnitTexChangeName, tex);
				}
			}

			m_cmdType = _type;
			m_State = CompState.Init;
		}
		else
		{
			m_State = CompState.Run;
		}
	}

	/// <summary>
	/// Resets the scale only while the overheating countdown is still running. With bDispell, it
	/// also ends an Overheating command that is in Run by zeroing its end time, so the next Update
	/// removes the component.
	/// </summary>
	public void checkRemoveOverheating(bool bDispell)
	{
		if(m_nOverheatingTime > 0)
		{
			m_nOverheatingTime = 0;
			controller.get_transform.localScale = controller.get_OriScale;

			if(bDispell)
			{
				if(m_cmdType == SkillCommandType.Overheating)
				{
					if(m_State == CompState.Run && m_fEndTime > 0)
					{
						m_fEndTime = 0;
					}
				}
			}

		}
	}

    /// <summary>
    /// Zeroes the timer only in Run; in Init or Pause the shield stays.
    /// </summary>
    public void removeBossShield()
    {
        if (m_cmdType == SkillCommandType.BossShield)
        {
            if (m_fEndTime > 0)
            {
                if (m_State == CompState.Run)
                {
                    m_fEndTime = 0;
                }
            }
        }
    }

	/// <summary>
	/// After undoing the command, it reloads the base texture, picking the hero or monster texture
	/// by team.
	/// </summary>
	public override void destroy ()
	{
		checkRemoveOverheating(false);
		remove_Cmd();

		if(m_cmdType == SkillCommandType.Petrifying)
		{
			if(controller.get_AIState() == AIState.Petrifying)
			{
				controller.set_AIState(AIState.IDLE);
			}
		}

		{
			string szRes = null;

			if(controller.get_TeamType() == TeamType.Hero)
			{
				szRes = TextData.UnitTexBaseName;
			}
			else
			{
				szRes = TextData.UnitTexMonsterName;
			}

			Texture tex = Resources.Load(szRes) as Texture;
			UtilMain.ChangeMaterialTexture(controller.get_Obj(), TextData.UnitTexChangeName, tex);
		}
	}

	public override void Update ()
	{
		switch(m_State)
		{
		case CompState.Init:
			if(m_cmdType == SkillCommandType.Zhonya)
			{
				controller.set_AIState(AIState.Zhonya);
			}
			else if(m_cmdType == SkillCommandType.Petrifying)
			{
				// Saves the current materials before filling every slot with the rock material, so
				// remove_Cmd can put them back.
				m_baseMatterials = UtilMain.GameObjectFindMaterials(controller.get_Obj());
				Material[] mats = new Material[m_baseMatterials.Length];
				Material rockMat = Resources.Load(TextData.UnitMatRockName) as Material;

				for(int i=0; i < mats.Length; i++)
				{
					mats[i] = rockMat;
				}

				SkinnedMeshRenderer skin = controller.get_Obj().GetComponentInChildren<SkinnedMeshRenderer>();
				skin.materials = mats;
				controller.set_AIState(AIState.Petrifying);
			}

			m_State = CompState.Run;
			break;
		case CompState.Run:
			m_fEndTime -= Time.deltaTime;

			if(m_fEndTime <= 0)
			{
				controller.remove_ComponentInGame(ComponentType.TextureChangeComponent);
				m_State = CompState.End;
			}
			break;
		}

		if(m_nOverheatingTime > 0)
		{
			m_nOverheatingTime -= Time.deltaTime;

			if(m_nOverheatingTime <= 0)
			{
				controller.get_transform.localScale = controller.get_OriScale;
			}
		}
	}

	public bool isZhonyaState
	{
		get
		{
			return m_cmdType == SkillCommandType.Zhonya;
		}
	}

	public bool isPetrifyingState
	{
		get
		{
			return m_cmdType == SkillCommandType.Petrifying;
		}
	}
}
