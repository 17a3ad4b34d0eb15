/*
 * Pairs a TextMesh with a second TextMesh that acts as a drop shadow. Setting text writes the main
 * mesh and then copies size and string into the shadow, which is offset and coloured black.
 */
using UnityEngine;

public class FontShadow : MonoBehaviour {

	public TextMesh m_Text;
	public TextMesh	m_Shadow;


	public string text
	{
		set 
		{ 
			m_Text.text = value;
			set_ShadowText( value );
		}
		get { return m_Text.text; }
	}

	public Color color
	{
		// Only the main mesh colour changes; the shadow is not updated here.
		set { m_Text.color = value; }
	}


	void set_ShadowText( string _text )
	{
		// The shadow is refreshed only while the main text colour is exactly white; for any other
		// colour the shadow keeps its previous string.
		if( m_Text != null && m_Text.color == Color.white )
		{
			m_Shadow.fontSize =	m_Text.fontSize;
			m_Shadow.characterSize = m_Text.characterSize;
			
			m_Shadow.text = m_Text.text;
	
			// Fixed offset of one unit right, 1.5 down and slightly behind the main text.
			m_Shadow.transform.localPosition = new Vector3(1, -1.5f, 0.01f);
			m_Shadow.color = Color.black;
		}
	}
}
