/*
 * Records a rich-text tag removed from a string and the position where it must be put back after
 * line wrapping.
 */
using UnityEngine;

class RichTextCommand
{
	int		m_OriIndex;
	int		m_Index;
	string	m_Text;

	public RichTextCommand( int _index , string _text )
	{
		m_OriIndex = m_Index = _index;
		m_Text = _text;
	}

	public int index
	{
		get { return m_Index; }
	}

	public string text
	{
		get { return m_Text; }
	}

	public void add_NewLine( int charIndex )
	{
		// A newline inserted before the tag's original position moves it one place right; for
		// example, a tag at 10 with a newline at 5 moves to 11.
		if( charIndex < m_OriIndex )
		{
			m_Index++;
		}
	}
}
