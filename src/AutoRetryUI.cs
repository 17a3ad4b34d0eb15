/*
 * Shows an auto-retry badge with a title and a "current of max" count label, and lets the player
 * stop auto-retry through a yes/no popup. Start hooks up the button and lays out the background
 * and the two wing ornaments around the title's rendered width, once. Nothing redraws the count
 * label on its own, so add_AutoRetryCount has to be called after GameData.nAutoRetryCount changes.
 */
using UnityEngine;

public class AutoRetryUI : MonoBehaviour
{
    /// <summary>
    /// This value is shown as the limit beside the current count; this class does not enforce it.
    /// </summary>
    private const int maxRetryCount = 20;
    public tk2dUIItem m_AutoBtn;
    public TextMesh m_AutoRetryTitleText;
    public TextMesh m_AutoRetryCountText;
    public tk2dSlicedSprite m_BackImg;
    public GameObject m_LeftWing;
    public GameObject m_RightWing;
    private Vector3 m_vWingLocalPos;
	// Use this for initialization
	void Start ()
    {
        m_AutoBtn.OnClick += AutoBtnUI;
        m_AutoRetryTitleText.text = TextData.StageUIText[62];
        m_AutoRetryCountText.text = string.Format( TextData.StatInfoText[35], GameData.nAutoRetryCount, maxRetryCount );


        float titleWid = m_AutoRetryTitleText.renderer.bounds.size.x;
        // The background width is the measured title width plus 150, so a longer localized title
        // widens the panel; a 200-unit title gives a 350-wide background.
        m_BackImg.dimensions = new Vector2( titleWid + 150, 77.4f );
        m_vWingLocalPos = m_LeftWing.transform.localPosition;
        // The wings sit 30 units outside each edge of the centered title and keep their original y
        // and z; a 200-wide title puts the left wing at -130 and the right wing at 130.
        m_vWingLocalPos.x = -titleWid / 2.0f-30;
        m_LeftWing.transform.localPosition = m_vWingLocalPos;
        m_vWingLocalPos.x = titleWid/2.0f+30;
        m_RightWing.transform.localPosition = m_vWingLocalPos;
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    void AutoBtnUI()
    {
        PopUpManager.instance.addPopDialog( PopUpUI.NormalPop, new PopupData( PopupType.Choise, string.Empty
                                                                              , TextData.StageUIText[63], AutoEndResult ) );
    }

    void AutoEndResult( PopResult _res, object _o )
    {
        // Only a Yes answer turns auto-retry off, and any other result leaves it running.
        if( _res == PopResult.Yes )
        {
            UIManager.instance.set_AutoRetry( false );
        }
    }

    public void add_AutoRetryCount()
    {
        m_AutoRetryCountText.text = string.Format( TextData.StatInfoText[35], GameData.nAutoRetryCount, maxRetryCount );
    }
}
