/*
 * Shows how many guild members entered the raid, as text and as a bar filled by their share of the
 * guild maximum.
 */
using UnityEngine;

/// <summary>
/// 길드 레이드 참여 인원: 참여한 길드원 수 / 길드 최대 인원.
/// </summary>
public class BossRaidEnterInfoWindow : MonoBehaviour
{
    public TextMesh m_EnterCountText;
    public tk2dUIProgressBar m_EnterBar;

    private int m_nEnterCount = 0;

    public void init(int _enterCount)
    {
        set_EnterCount(_enterCount);
    }

    public void set_EnterCount(int _enterCount)
    {
        m_nEnterCount = _enterCount;

        m_EnterCountText.text = string.Format("{0}/{1}", m_nEnterCount, DefineClass.MAX_GUILD_USERNUM);
        // Float division, clamped to 1 so a count above the maximum still shows a full bar.
        m_EnterBar.Value = Mathf.Clamp01((float)m_nEnterCount / DefineClass.MAX_GUILD_USERNUM);
    }

    public void Release()
    {
        m_nEnterCount = 0;
    }
}
