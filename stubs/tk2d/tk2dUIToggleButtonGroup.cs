// Stand-in for 2D Toolkit's tk2dUIToggleButtonGroup: of its toggle buttons only the selected one is on; a change of selection raises OnChange.
using System;
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUIToggleButtonGroup")]
public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	[SerializeField] tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];
	[SerializeField] int selectedIndex = 0;

	bool m_bChanging = false;

	public event Action<tk2dUIToggleButtonGroup> OnChange;

	public tk2dUIToggleButton[] ToggleBtns
	{
		get { return toggleBtns; }
	}

	public int SelectedIndex
	{
		get { return selectedIndex; }
		set
		{
			if (selectedIndex == value)
				return;
			selectedIndex = value;
			SetToggleStates();
			if (OnChange != null)
				OnChange(this);
		}
	}

	void Awake()
	{
		for (int i = 0; i < toggleBtns.Length; ++i)
		{
			if (toggleBtns[i] == null)
				continue;
			toggleBtns[i].isInToggleGroup = true;
			toggleBtns[i].OnToggle += ButtonToggle;
		}
		SetToggleStates();
	}

	void OnDestroy()
	{
		for (int i = 0; i < toggleBtns.Length; ++i)
		{
			if (toggleBtns[i] != null)
				toggleBtns[i].OnToggle -= ButtonToggle;
		}
	}

	void SetToggleStates()
	{
		m_bChanging = true;
		for (int i = 0; i < toggleBtns.Length; ++i)
		{
			if (toggleBtns[i] != null)
				toggleBtns[i].IsOn = (i == selectedIndex);
		}
		m_bChanging = false;
	}

	void ButtonToggle(tk2dUIToggleButton btn)
	{
		if (m_bChanging || !btn.IsOn)
			return;
		int index = Array.IndexOf(toggleBtns, btn);
		if (index >= 0)
			SelectedIndex = index;
	}
}
