/*
 * Switches a network dungeon menu entry between on and off looks, and enables its button only when
 * it is on.
 */
using UnityEngine;

public class NetDungeonMenuListItem : MonoBehaviour 
{
    public TextLabel m_InfoText;

    public tk2dSprite m_OnOffSp;
    public TextMesh m_TimeText;

    public tk2dUIItem m_Btn;

    public tk2dSprite m_TopDecoSp;
    public tk2dSprite m_BottomDecoSp;
    public tk2dSlicedSprite m_BackImgSp;

    private Color m_ChangeColor;

    public void set_OnOff(bool _bOn)
    {
        // On picks image 73 and off picks 313; the decorations are tinted white or gray to match.
        m_OnOffSp.SetSprite(TextData.FormatText(TextData.ImageText, _bOn ? 73 : 313));

        m_ChangeColor = _bOn ? Color.white : Color.gray;
        m_TopDecoSp.color = m_ChangeColor;
        m_BottomDecoSp.color = m_ChangeColor;
        m_BackImgSp.color = m_ChangeColor;

        m_Btn.enabled = _bOn;
    }
}
