/*
 * Shrinks a TextMesh's font size in proportion when its rendered width exceeds a maximum width.
 * The text setter writes the mesh and then calls ProcessText.
 */
using UnityEngine;

public class TextReSize : MonoBehaviour
{
	public int		m_nMaxWidth;
	public TextMesh	m_TextMesh;
	public int		m_nFontSize;

	string mText;

	public Color color
	{
		get { return m_TextMesh.color; }
		set { m_TextMesh.color = value; }
	}

	public void ProcessText()
	{
		// A maximum width of 0 turns resizing off.
		if( m_nMaxWidth == 0 )return;

		// Resetting to the configured size first makes each call start from the same base instead
		// of shrinking again from an earlier result.
		if( m_nFontSize != 0 )
		{
			m_TextMesh.fontSize = m_nFontSize;
		}

		// Renderer bounds are in world space, so the limit is scaled by the object's world x
		// scale.
		int _fixWidth = (int)( m_nMaxWidth * ( transform.lossyScale.x / 1f ) );

		if( m_TextMesh.renderer.bounds.size.x > _fixWidth )
		{
			// For example, a limit of 200 and a rendered width of 250 give 0.8, so a font size of
			// 30 becomes 24.
			float _fixSize = (float)( _fixWidth / m_TextMesh.renderer.bounds.size.x );

			m_TextMesh.fontSize = (int)(m_TextMesh.fontSize*_fixSize) ;
		}
	}

	public string text
	{
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				// An empty value clears only the stored string; the mesh is neither written nor
				// resized.
				if (!string.IsNullOrEmpty(mText))
				{
					mText = string.Empty;
				}
			}
			else if (mText != value)
			{
				mText = value;
				
				m_TextMesh.text = mText;
				ProcessText();
			}
		}
		get
		{
			return mText;
		}
	}

}
