/*
 * Stores a card's color and, for the red and blue cases, switches the shared text sprite to the
 * matching result-card image.
 */
using UnityEngine;

public class ColorCard : MonoBehaviour 
{
	public tk2dSprite	m_ColorTextImgSp;

	private CardColor	m_CardColor;
	
	public CardColor cardColor
    {
        get { return m_CardColor; }
        set { m_CardColor = value;  }
    }
	
	public void set_CardColor(CardColor _color)
	{
		cardColor = _color;
		// Any other color value is stored but leaves the sprite as it was.
		switch(cardColor)
		{
			case CardColor.Red	:	m_ColorTextImgSp.SetSprite("Result_card_red");		break;
			case CardColor.Blue	:	m_ColorTextImgSp.SetSprite("Result_card_blue");		break;
		}
	}
}
