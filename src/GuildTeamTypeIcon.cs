/*
 * Shows or hides a guild battle team badge; when shown, bFirst chooses the check icon, background
 * and label sprites for the first team versus the other team.
 */
using UnityEngine;

public class GuildTeamTypeIcon : MonoBehaviour {
    public GameObject m_Obj;
    public tk2dSprite m_CheckIcon;
    public tk2dSlicedSprite m_BackImg;
    public tk2dSprite m_TypeTextImg;

    public void set_CheckGuildBattleSelect(bool _chk, bool bFirst) {
        m_Obj.SetActive(_chk);
        // When hidden, the sprites keep whatever was set last.
        if (!_chk) {
            return;
        }

        m_CheckIcon.SetSprite(TextData.FormatText(TextData.CommonIcon, bFirst ? 28 : 26));
        m_BackImg.SetSprite(bFirst ? TextData.FormatText(TextData.CommonButton, 18) : TextData.CommonButton_nOn);
        m_TypeTextImg.SetSprite(TextData.FormatText(TextData.ButtonText, bFirst ? 145 : 146));
    }
}
