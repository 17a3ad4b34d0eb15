/*
 * Guide row for the monthly payment: it shows a two-part reward text fitted to a fixed width, and
 * then either a button to the cash shop or the time remaining until the monthly payment ends.
 * refreshData is the entry point and runs each time the daily mission tab is built.
 */
using UnityEngine;

public class MonthPayGuideListItem : MonoBehaviour
{
    public TextMesh     m_InfoText1;
    public TextMesh     m_InfoText2;
    public TextMesh     m_LeftTimeText;

    public tk2dUIItem   m_MoveBtn;

    private Vector3     m_TextPos = new Vector3();

    void Start()
    {
        m_MoveBtn.OnDown += MoveBtn;
    }

    public void Release()
    { }

    public void refreshData()
    {
        reset_TextSize(TextData.ShopUIText[9], TextData.FormatText(TextData.ShopUIText[2], GameData.MonthPayRewardNum));

        bool rechargeMonth = false;

        // While the monthly payment's end time is still in the future, the shop button is hidden
        // and the remaining time is shown in its place.
        rechargeMonth = TimeManager.instance.ParseExact(UserMain.instance.monthPayEndTime) > TimeManager.instance.Now;

        m_MoveBtn.gameObject.SetActive(!rechargeMonth);
        m_LeftTimeText.gameObject.SetActive(rechargeMonth);

        if (rechargeMonth)
        {
            m_LeftTimeText.text = TextData.FormatText(TextData.StatInfoText[(int)TextData.StatInfoTextIndex.TO_END_TIME_01],
                                                      TimeManager.instance.TimeLeftString(TimeManager.instance.ParseExact(UserMain.instance.monthPayEndTime)),
                                                      TextData.TimeText[(int)TextData.TimeTextIndex.DAY]);
        }
    }

    /// <summary>
    /// Lays the two texts out side by side with a 30-unit gap. If the total width goes over 310,
    /// both get the same smaller font, scaled so their combined text width fits into 280. For
    /// example, widths 200 and 180 give a total of 410, a factor of 280/380 ≈ 0.737, and a font
    /// size of 40 drops to 29.
    /// </summary>
    void reset_TextSize(string _text1, string _text2)
    {
        float maxSize = 310.0f;
        float tSpace = 30.0f;

        m_InfoText1.text = _text1;
        m_InfoText2.text = _text2;

        float tSize1 = m_InfoText1.renderer.bounds.size.x;
        float tSize2 = m_InfoText2.renderer.bounds.size.x;
        float tTotal = tSize1 + tSize2 + tSpace;

        Vector3 tVec = Vector3.zero;

        if (tTotal > maxSize)
        {
            float fSize = (maxSize - tSpace) / (tTotal - tSpace);
            int serfsize = (int)(m_InfoText1.fontSize * fSize);

            m_InfoText1.fontSize = serfsize;
            m_InfoText2.fontSize = serfsize;

            m_InfoText1.text = _text1;
            m_InfoText2.text = _text2;
        }

        // Text 1 starts at x=-150, and text 2 starts 30 units past text 1's rendered width,
        // measured after any resizing.
        tVec.x = -(150.0f);
        m_InfoText1.transform.localPosition = tVec;

        tVec.x += m_InfoText1.renderer.bounds.size.x + tSpace;
        m_InfoText2.transform.localPosition = tVec;
    }

    void MoveBtn()
    {
        // The button fires on press rather than on click; it closes the current UI and opens the
        // cash shop.
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.CashShopUI);
    }
}
