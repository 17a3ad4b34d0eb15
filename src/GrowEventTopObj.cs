/*
 * Header for the growth event: shows a fixed info text and the two reward amounts passed to
 * set_Data.
 */
using UnityEngine;

public class GrowEventTopObj : MonoBehaviour
{
    public TextLabel m_InfoText;
    public TextMesh m_GetDiaNum;
    public TextMesh m_GetVipPointNum;

    public void set_Data(MoneyType _type, int _getDia, int _getVipPoint)
    {
        m_InfoText.text     = TextData.EventUIText[13];
        m_GetDiaNum.text    = _getDia.ToString();
        m_GetVipPointNum.text = _getVipPoint.ToString();
    }
}
