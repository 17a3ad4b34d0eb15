/*
 * Fills one row of the rank battle history with the result, the point change, the opponent's name
 * and the time since the battle.
 */
using UnityEngine;

public class RankBattleHistory_Obj : MonoBehaviour 
{
    public tk2dSprite resultIcon;
    public tk2dSprite resultArrow;
    public TextMesh resultPoint;
    public TextMesh ptnNickName;
    public TextMesh battleTimeText;

    public void setData(RankHisData _pData)
    {
        resultIcon.SetSprite(TextData.getSpriteName(TextData.ImageText, _pData.isWin ? 244 : 245));
        // The point label shows only for a non-zero change. In that case the arrow uses icon 22
        // with its scale negated on a win, and icon 21 on a loss; a zero change sets the minus
        // icon instead.
        resultPoint.gameObject.SetActive(_pData.addPoint != 0);
        if (_pData.addPoint != 0)
        {
            resultArrow.SetSprite(TextData.FormatText(TextData.CommonIcon, _pData.isWin ? 22 : 21));
            resultArrow.scale = resultArrow.scale * (_pData.isWin ? -1f : 1f);
            resultPoint.text = _pData.addPoint.ToString();
        }
        else
        {
            resultArrow.SetSprite("CommonIcon_Minus");
        }
        ptnNickName.text = _pData.ptnNickName;
        battleTimeText.text = TimeManager.instance.getPassTimeText(_pData.battleTime);
    }
}
