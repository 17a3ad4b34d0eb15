// Stand-in for 2D Toolkit's tk2dUIItem: a touchable UI item; a touch (SimulateClick) raises down, up, click and release in tk2d's order.
using System;
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUIItem")]
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action OnRelease;

	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnUpUIItem;
	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	public GameObject sendMessageTarget { get; set; }
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";

	bool isPressed = false;
	tk2dUITouch touch;

	public bool IsPressed { get { return isPressed; } }

	public tk2dUITouch Touch { get { return touch; } }

	/// <summary>
	/// One tap on the item: down, up, click, release with their UIItem forms and the SendMessage target.
	/// Nothing happens while tk2dUIManager input is off or the item is inactive or disabled.
	/// </summary>
	public void SimulateClick()
	{
		if (!SimulateDown())
			return;
		SimulateRelease(true);
	}

	/// <summary>
	/// Presses the item (OnDown); SimulateRelease ends the press. Returns false when the touch does not reach it.
	/// </summary>
	public bool SimulateDown()
	{
		if (!tk2dUIManager.Instance.InputEnabled || !isActiveAndEnabled)
			return false;
		Vector2 pos = Input.mousePosition;
		touch = new tk2dUITouch(TouchPhase.Began, tk2dUITouch.MOUSE_POINTER_FINGER_ID, pos, Vector2.zero, 0f);
		isPressed = true;
		if (OnDown != null) OnDown();
		if (OnDownUIItem != null) OnDownUIItem(this);
		DoSendMessage(SendMessageOnDownMethodName);
		return true;
	}

	/// <summary>
	/// Lifts a press made by SimulateDown: OnUp, then OnClick when the finger is still over the item, then OnRelease.
	/// </summary>
	public void SimulateRelease(bool overItem)
	{
		if (!isPressed)
			return;
		Vector2 pos = Input.mousePosition;
		touch = new tk2dUITouch(TouchPhase.Ended, tk2dUITouch.MOUSE_POINTER_FINGER_ID, pos, pos - touch.position, 0f);
		isPressed = false;
		if (OnUp != null) OnUp();
		if (OnUpUIItem != null) OnUpUIItem(this);
		DoSendMessage(SendMessageOnUpMethodName);
		if (overItem)
		{
			if (OnClick != null) OnClick();
			if (OnClickUIItem != null) OnClickUIItem(this);
			DoSendMessage(SendMessageOnClickMethodName);
		}
		if (OnRelease != null) OnRelease();
		if (OnReleaseUIItem != null) OnReleaseUIItem(this);
		DoSendMessage(SendMessageOnReleaseMethodName);
	}

	void DoSendMessage(string methodName)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
			sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.DontRequireReceiver);
	}
}
