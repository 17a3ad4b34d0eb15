/*
 * Measures character widths by writing single characters into a TextMesh and reading the
 * renderer's width, caching each width by character. FitToWidth uses these widths to word-wrap
 * text to a target width. Before wrapping it strips color tags and records where they were, then
 * puts them back afterwards. Every measurement swaps the mesh text and restores it afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[ExecuteInEditMode]
public class TextSize 
{
	/// <summary>
	/// Maps a character to its measured width in world units.
	/// </summary>
	Hashtable				dict;

	TextMesh				textMesh;
	Renderer				renderer;

	int 					m_nLineNum;
	float					aWidth;

	List<RichTextCommand>	richCommandList = new List<RichTextCommand>();

	/// <summary>
	/// Overwritten for each start tag with that tag's real length up to the closing '&gt;'.
	/// </summary>
	int						startCommandLen = 15;
	/// <summary>
	/// Length of "&lt;/color&gt;".
	/// </summary>
	int 					endCommandLen=8;

	/// <summary>
	/// Marker placed where a space was dropped at a line break in tagged text, so stored tag
	/// positions stay aligned.
	/// </summary>
	char ASCII_ACK = (char)6;

	public static string StartColor = "<color=#";
	public static char endColorChar = '>';
	public static string EndColor = "</color>";
	public static string NewLine2 = @"\n";
	public static string NewLine = "\n";
	public static string stringA = "a";
	public static string stringAA = "a a";

	public static char charNewLine = '\n';
	public static char charEmpty = ' ';
	public static char charA= 'a';


	public int lineNum
	{
		get
		{
			return m_nLineNum;
		}
	}


	public TextSize(TextMesh tm) 
	{
		textMesh = tm;
		renderer = tm.renderer;

		dict = new Hashtable();

		getSpace();
	}


	public void reset_Size()
	{
		dict.Clear();
		getSpace();
	}

	/// <summary>
	/// The width of a space alone cannot be read this way, so it is derived: with "a" at 10 and "a
	/// a" at 26, the space is 26 - 20 = 6.
	/// </summary>
	void getSpace()
	{
		string tempString = textMesh.text;


		textMesh.text = stringA;
		aWidth = renderer.bounds.size.x;

		textMesh.text = stringAA;
		float asize = renderer.bounds.size.x;

		asize -= (2 * aWidth);

		// Hashtable.Add throws on a duplicate key, so reset_Size must clear the cache before this
		// runs again.
		dict.Add(charEmpty, asize);

		dict.Add(charA, aWidth);

		textMesh.text = tempString;
	}

	public float GetTextWidth(string s)
	{
		char[] charList = s.ToCharArray();
		float size = 0;
		char cChar;
		string tempString = textMesh.text;

		for (int i = 0; i < charList.Length; i++)
		{
			try
			{
				cChar = charList[i];
				if (dict.ContainsKey(cChar))
				{
					size += (float)dict[cChar];
				}
				else
				{
					// Unknown characters are measured by rendering them alone and are cached for
					// later calls.
					textMesh.text = "" + cChar;
					float fS = renderer.bounds.size.x;
					dict.Add(cChar, fS);
					size += fS;
				}
			} 
			catch 
			{
				
			}
		}

		textMesh.text = tempString;

		return size;
	}

	public float GetHeightSize()
	{
		return renderer.bounds.size.y;
	}

	public float GetWidthSize()
	{
		return renderer.bounds.size.x;
	}
	
	/// <summary>
	/// Literal backslash-n sequences become real newlines first. Text with wantedWidth 0, or
	/// already narrower, is returned unwrapped, and lineNum keeps its previous value.
	/// </summary>
	public string FitToWidth(float wantedWidth, string allText)
	{
		allText = allText.Replace(NewLine2, NewLine);


		textMesh.text = allText;
		if (wantedWidth == 0 || renderer.bounds.size.x < wantedWidth) 
		{
			return allText;
		}

		string[] lines = allText.Split(charNewLine);
		allText = string.Empty;
		m_nLineNum = 0;

		for (int i = 0; i < lines.Length; i++)
		{
			string wrapped = wrapLine(lines[i], wantedWidth);
			allText += wrapped;
			// Counts the lines each source line produced after wrapping.
			m_nLineNum += wrapped.Split(charNewLine).Length;

			if (i < lines.Length - 1) 
			{ //여러줄일경우에 다음줄을 사용할때
				allText += charNewLine;
			}
		}

		return allText;
	}

	void add_NewLine( int index )
	{
		for( int i = 0 ; i < richCommandList.Count ; ++i )
		{
			richCommandList[i].add_NewLine( index );
		}
	}


	/// <summary>
	/// Removes color tags, greedily fills each line up to the width, and breaks at the last space
	/// when one was seen since the line began. Otherwise it breaks after the character that
	/// overflowed. Tags are then reinserted at their recorded positions.
	/// </summary>
	string wrapLine(string s, float w)
	{
		if (s.Length <= 0 || w == 0) { return s; }

		richCommandList.Clear();

		while( true )
		{
			int startCommandIndex = s.IndexOf(StartColor);
			if( startCommandIndex == -1 )break;

			int stopindex = s.IndexOf( endColorChar ,startCommandIndex );
			startCommandLen = 1 + (stopindex - startCommandIndex);
			
			string _cmdstr = s.Substring( startCommandIndex ,startCommandLen );
			richCommandList.Add( new RichTextCommand( startCommandIndex ,_cmdstr ) );

			// Recorded indices refer to the string with earlier tags already removed; that is why
			// they are reinserted in reverse order below.
			s = s.Remove( startCommandIndex , startCommandLen );

			startCommandIndex = s.IndexOf(EndColor);
			if( startCommandIndex == -1 )break;
			
			_cmdstr = s.Substring( startCommandIndex , endCommandLen );
			richCommandList.Add( new RichTextCommand( startCommandIndex , _cmdstr ) );
			
			s = s.Remove( startCommandIndex , endCommandLen );
		}


		char c;
		char[] charList = s.ToCharArray();
		float asize = 0f;
		float sizeSum = 0;
		string st = string.Empty;

		int st_i = 0;
		int st_n = 0;
		// Widths above 100 keep a margin of two 'a' widths.
		float fEmptyWidth = w <= 100f ? 0f : aWidth*2f;

		bool used_rich_cmd = richCommandList.Count > 0;

		for (int i = 0; i < charList.Length; i++)
		{
			c = charList[i];
			if (c == charEmpty) 
			{
				st_n = i;
			}

			if (dict.ContainsKey(c))
			{
				asize = (float)dict[c];
			}
			else
			{
				textMesh.text = "" + c;
				asize = renderer.bounds.size.x;
				dict.Add(c, asize);
			}

			if (sizeSum + asize >= (w- fEmptyWidth)|| ( i == charList.Length - 1)) 
			{
				// True when a space follows the current line start, so the break can fall on that
				// word boundary.
				bool isNewEmpty = st_i < st_n;
				if( !isNewEmpty || ( i == charList.Length - 1 ) )
				{
					st_n = i + 1;
				}

				// Chars from the line start up to but not including the break point; a space at
				// the break is left out.
				for( int k = st_i; k < st_n; k++ ) 
				{
					st = st + charList[k].ToString();
				}

				if (i < charList.Length-1) 
				{
					st += NewLine;
					// Tags recorded after the break point move one place right to allow for the
					// inserted newline.
					add_NewLine( st_n );
				}
				sizeSum = 0;
				if( used_rich_cmd && isNewEmpty )
				{
					st += (char)ASCII_ACK;
				}

				// Skips the dropped space and rescans from the new line start, since the loop's ++
				// brings i back to st_i.
				st_i = st_n + (isNewEmpty ? 1 : 0 );
				i = st_i - 1;
			}
			else 
			{
				sizeSum += asize;
			}
		}

		if( used_rich_cmd )
		{
			// Inserting from last to first keeps each earlier index valid, because an insert only
			// shifts positions after it.
			for( int i = richCommandList.Count-1 ; i >= 0 ; --i )
			{
				st = st.Insert( richCommandList[ i ].index ,richCommandList[ i ].text ); 
			}
		}

		return st;
	}
}
