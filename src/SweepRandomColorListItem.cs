/*
 * Sets a colour card's look from its RandomChoiceState. Stop shows the card front, None only logs
 * an error, and any other state picks blue or red at random. The result-text sprite index is 36
 * plus the state's integer value.
 */
using UnityEngine;

public class SweepRandomColorListItem : RandomChoiceListItem
{
    public tk2dSprite m_ColorBack;
    public tk2dSprite m_ResultTextImg;

    public void set_ColorCardState( RandomChoiceState _state )
    {
        if( _state == RandomChoiceState.None )
        {
            Debug.LogError("???????????????????????!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!???????????????????????");
        }
        else if( _state == RandomChoiceState.Stop )
        {
            m_ColorBack.SetSprite("Result_card_front");
        }
        else
        {
            // The integer Random.Range excludes its maximum, giving 1 to 100, so blue comes up 49
            // times in 100.
            int rand = Random.Range(1, 101);

            m_ColorBack.SetSprite ( rand < 50 ? "Result_card_blue" : "Result_card_red" );

        }

        m_ResultTextImg.SetSprite( TextData.getSpriteName(TextData.ImageText, 36 + (int)_state) );
    }
}
