/*
 * Announces a new VIP level, read from the popup object as an int, with its table text and a
 * spring scale-in animation, and closes on a tap or after a timeout.
 */
using UnityEngine;

public class VipLevelUpPopup : PopupControl
{
    public tk2dSlicedSprite m_BackPopSliced;

    public TextLabel m_VipInfoText;
    public tk2dTextMesh m_VipLevelText;

    private float runTime
    {
        get { return m_fRunTime; }
        set { m_fRunTime = value; }
    }

    private float m_fRunTime = 0;
    private float m_fCloseTime = 10;
    private float m_fClickTime = 0.5f;

    public override void BringIn()
    {
        // The level-up sound plays only when the popup was inactive, so a repeated BringIn just
        // replays the animation.
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
			SoundManager.instance.playFxSound(SoundIndex.levelupSound);
        }
        
        AnimateScale.Do(m_BackPopSliced.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(1, 0, 1), Vector3.one, EZAnimation.spring, 0.3f, 0, null, null);
    }

    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);

        int topVip = (int)m_pPopupData.popupObj;

        m_VipLevelText.text = string.Format(TextData.GlovalText[42], topVip);

        VIPTableData vipTableData = TableDataManager.instance.get_VIPTableData(topVip);

        m_VipInfoText.text = vipTableData.vipLvUpText;

        // Starts flat so the animation grows it vertically from 0 to 1 over 0.3 seconds.
        m_BackPopSliced.gameObject.transform.localScale = new Vector3(1, 0, 1);

        BringIn();
    }

    void Update()
    {
        runTime += Time.deltaTime;
        // Taps are ignored for the first 0.5 seconds, and after 10 seconds the popup closes by
        // itself.
        if (runTime > m_fClickTime && Input.GetMouseButtonDown(0))
        {
            TouchOkButton();
        }
        if (runTime > m_fCloseTime)
        {
            TouchOkButton();
        }
    }

}
