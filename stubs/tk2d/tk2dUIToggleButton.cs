// Stand-in for 2D Toolkit's tk2dUIToggleButton: a tap on its item flips IsOn; every change of IsOn raises OnToggle.
using System;
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUIToggleButton")]
public class tk2dUIToggleButton : MonoBehaviour
{
	[SerializeField] bool isOn = false;

	tk2dUIItem uiItem;

	// In a group a button that is on stays on when tapped; the group turns it off when another is chosen.
	internal bool isInToggleGroup = false;

	public event Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (isOn == value)
				return;
			isOn = value;
			if (OnToggle != null)
				OnToggle(this);
		}
	}

	void OnEnable()
	{
		uiItem = GetComponent<tk2dUIItem>();
		if (uiItem == null)
			uiItem = gameObject.AddComponent<tk2dUIItem>();
		uiItem.OnClick += ButtonClick;
	}

	void OnDisable()
	{
		if (uiItem != null)
			uiItem.OnClick -= ButtonClick;
	}

	void ButtonClick()
	{
		if (isInToggleGroup && isOn)
			return;
		IsOn = !isOn;
	}
}
