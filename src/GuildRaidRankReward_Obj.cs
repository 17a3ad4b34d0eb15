/*
 * Fills one raid reward row for a single rank or a rank range: a range label or a top-rank icon,
 * base gold and the second currency, a bonus column and a highlight. When _bJin is set, the base
 * shown is halved and the other half moves into the bonus. A positive _addPer adds that percentage
 * of the full amount on top.
 */
using UnityEngine;

public class GuildRaidRankReward_Obj : MonoBehaviour {
    public tk2dSprite m_RankingIcon;
    public tk2dTextMesh m_RankingText;
    public TextMesh m_Gold;
    public TextMesh m_AddGold;
    public TextMesh m_BlkCo;
    public TextMesh m_AddBlkCo;
    public tk2dSlicedSprite m_BackLite;

    public void set_Data(bool _bJin, int _startRanking, int _endRanking, RaidReward _data, int _nliteType, int _addPer) {
        if (_startRanking != _endRanking) {
            m_RankingIcon.gameObject.SetActive(false);
            m_RankingText.text = TextData.FormatText(TextData.StatInfoText[18], _startRanking, _endRanking);
        } else {
            int rank = _startRanking;
            // Ranks 1 to 3 use sprite index 42 + rank, so rank 2 gives 44. Other single ranks show
            // _data.DmgRk, not _startRanking.
            bool isTopRank = rank > 0 && rank <= 3;
            m_RankingIcon.gameObject.SetActive(isTopRank);
            if (isTopRank) {
                m_RankingIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 42 + rank));
                m_RankingText.gameObject.SetActive(false);
            } else {
                m_RankingText.text = _data.DmgRk.ToString();
            }
        }

        m_Gold.text = _data.Gold.ToString();
        m_BlkCo.text = _data.BlcCo.ToString();

        bool showBonus = _bJin || _addPer > 0;
        m_AddBlkCo.gameObject.SetActive(showBonus);
        m_AddGold.gameObject.SetActive(showBonus);

        if (showBonus) {
            int bonusGold = 0;
            int bonusBlkCo = 0;

            // Example: Gold 1001, _bJin true, _addPer 10. The base shows 1001 / 2 = 500 and the
            // bonus is 500 + (int)(10010 / 100f) = 500 + 100 = 600. Integer division drops the odd
            // unit from both halves.
            if (_bJin) {
                m_Gold.text = (_data.Gold / 2).ToString();
                m_BlkCo.text = (_data.BlcCo / 2).ToString();
                bonusGold += _data.Gold / 2;
                bonusBlkCo += _data.BlcCo / 2;
            }

            if (_addPer > 0) {
                bonusGold += (int)(_data.Gold * _addPer / 100f);
                bonusBlkCo += (int)(_data.BlcCo * _addPer / 100f);
            }

            m_AddGold.text = TextData.FormatText(TextData.StatInfoText[1], bonusGold);
            m_AddBlkCo.text = TextData.FormatText(TextData.StatInfoText[1], bonusBlkCo);
        }

        // _nliteType 0 or less hides the highlight; only 2 changes its color, to yellow.
        m_BackLite.gameObject.SetActive(_nliteType > 0);
        if (_nliteType == 2) {
            m_BackLite.color = Color.yellow;
        }
    }
}
