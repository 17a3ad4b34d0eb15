/*
 * Real-raid in-game UI whose initialization only defers to the base InGameUI.
 */
using UnityEngine;

public class InGameRealRaidUI : InGameUI
{
	public override void init_InGameUI()
	{
		base.init_InGameUI();
	}
}
