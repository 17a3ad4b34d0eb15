// Stand-in for 2D Toolkit's tk2dUITextInput: a text field that keeps its text within its length limit and shows it (or the empty text) in its labels; no keyboard opens.
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUITextInput")]
public class tk2dUITextInput : MonoBehaviour
{
	public tk2dUITextInputLabel inputLabel = null;
	public tk2dUITextInputLabel emptyDisplayLabel = null;
	public string emptyDisplayText = "";
	public int maxCharacterLength = 30;
	public TouchScreenKeyboardType KeyboardTypeKind = TouchScreenKeyboardType.Default;

	[SerializeField] string text = "";
	bool m_bKeyboardDone = false;

	public string Text
	{
		get { return text; }
		set
		{
			string t = value ?? "";
			if (maxCharacterLength > 0 && t.Length > maxCharacterLength)
				t = t.Substring(0, maxCharacterLength);
			text = t;
			if (inputLabel != null)
				inputLabel.text = text;
			if (emptyDisplayLabel != null)
				emptyDisplayLabel.gameObject.SetActive(text.Length == 0);
		}
	}

	public void InputTextReset()
	{
		Text = "";
	}

	/// <summary>True once after the keyboard's done key; with no keyboard only SimulateKeyboardInput gives it.</summary>
	public bool KeyboardDone()
	{
		bool done = m_bKeyboardDone;
		m_bKeyboardDone = false;
		return done;
	}

	/// <summary>Test hook: the player types the text and presses done.</summary>
	public void SimulateKeyboardInput(string typed)
	{
		Text = typed;
		m_bKeyboardDone = true;
	}
}

/// <summary>
/// The label of a text field. The game's text labels (TextLabel) live in the game, so this stand-in label
/// keeps the text it is given.
/// </summary>
public class tk2dUITextInputLabel : MonoBehaviour
{
	[SerializeField] string m_Text = "";

	public string text
	{
		get { return m_Text; }
		set { m_Text = value ?? ""; }
	}

	public void ProcessText()
	{
	}
}
