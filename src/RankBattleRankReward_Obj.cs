/*
 * Fills one row of the rank battle reward table with a ranking and its GoBell, gold and action
 * point rewards, or with placeholder dots when there is no data.
 */
using UnityEngine;

public class RankBattleRankReward_Obj : MonoBehaviour 
{
    public tk2dSprite m_RankingIcon;
    public TextMesh m_RankingText;

    public TextMesh m_GoBell;
    public TextMesh m_Gold;
    public TextMesh m_ActPw;

    public GameObject[] m_aPointIcon;

    public tk2dSlicedSprite m_BackLite;

    public void set_Data(int _ranking, UserBattleTableData _data, int _nliteType)
    {
        if (_data == null)
        {
            set_NullData(_nliteType);
            return;
        }

        // Rankings 1 to 3 use icons 43 to 45. Any other value, including 0 or a negative one, is
        // written as text, with an extra header line and a blank line when _nliteType is 2.
        if (_ranking > 0 && _ranking <= 3)
        {
            m_RankingIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 42 + _ranking));
            m_RankingText.gameObject.SetActive(false);
        }
        else
        {
            m_RankingIcon.gameObject.SetActive(false);
            string strChange = _nliteType == 2 ? TextData.GlovalText[21] + "\n\n" : string.Empty;
            m_RankingText.text = strChange + string.Format(TextData.GlovalText[20], _ranking);
        }
        m_GoBell.text = _data.GoBell.ToString();
        m_Gold.text = _data.Gold.ToString();
        m_ActPw.text = _data.ActPw.ToString();

        // The background is shown for _nliteType 0 or below, hidden for 1, and shown in yellow for
        // 2.
        m_BackLite.gameObject.SetActive(_nliteType < 1);
        if (_nliteType == 2)
        {
            m_BackLite.gameObject.SetActive(true);
            m_BackLite.color = Color.yellow;
        }
    }

    public void set_NullData(int _nliteType)
    {
        for (int i = 0; i < m_aPointIcon.Length; i++)
        {
            m_aPointIcon[i].SetActive(false);
        }

        string strNull = "....";
        m_RankingText.text = strNull;

        m_GoBell.text = strNull;
        m_Gold.text = strNull;
        m_ActPw.text = strNull;

        // The placeholder columns sit 140 apart, from -210 to 210.
        m_RankingText.transform.localPosition = new Vector3(-210, 0, 0);
        m_GoBell.transform.localPosition = new Vector3(-70, 0, 0);
        m_Gold.transform.localPosition = new Vector3(70, 0, 0);
        m_ActPw.transform.localPosition = new Vector3(210, 0, 0);

        m_BackLite.gameObject.SetActive(_nliteType < 1);
    }
}
