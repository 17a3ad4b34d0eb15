/*
 * Wraps a TextMesh string to a maximum width through TextSize and stores the wrapped result in a
 * serialized field. Awake rebuilds the measurer and reapplies that stored string, so the text is
 * shown again when the component loads, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextLabel : MonoBehaviour
{
	public int maxWidth;
	public int maxHeight;

	public TextMesh textMesh;
	TextSize textSize;
	
	string mText;
	[SerializeField] 
	[Multiline]
	private string outText = string.Empty;
	
	public enum Pivot 
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}
	
	public int lineNum
	{
		get
		{
			return textSize.lineNum;
		}
	}

	public string text
	{
		set
		{
			// Null or empty input clears the text only if something was set before, which avoids
			// needless reprocessing.
			if (string.IsNullOrEmpty(value))
			{
				if(!string.IsNullOrEmpty(mText))
				{
					mText = string.Empty;
					
					ProcessText();
				}
			}
			else if(mText != value)
			{
				mText = value;

				ProcessText();
			}
		}
		get
		{
			return mText;
		}
	}

	void reset_Size()
	{
		if( textSize == null )
		{
			textSize = new TextSize(textMesh);
		}

		textSize.reset_Size();
	}

	public float GetHeightSize()
	{
		// Returns 0 until a TextSize exists, that is, before Init or ProcessText has run.
		if( textSize == null )return 0;
		return textSize.GetHeightSize();
	}

	public float GetWidthSize()
	{
		if( textSize == null )return 0;
		return textSize.GetWidthSize();
	}
	
	public void ProcessText()
	{
		// Clears the cached character widths and measures again before wrapping, so changes to
		// font or size take effect.
		reset_Size();

		mText = textSize.FitToWidth(maxWidth,mText);
		textMesh.text = mText;
		// Copied to the serialized field so Init can restore it.
		outText = mText;
	}
	
	void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		textSize= new TextSize(textMesh);
		if(outText != string.Empty)
		{
			// Runs through the setter; mText is still null here, so any non-empty stored text is
			// processed.
			text = outText;
		}
	}

	void Update()
	{
	}

}
