/*
 * Shows a text dialog whose buttons follow the popup type: a Notice gets only OK, and a Choise
 * gets only Yes and No. Each button's label sprite can be swapped by name. A title is shown only
 * when one is given, and the body text comes from the popup's subtext.
 */
using UnityEngine;

public class EvdafenTextPopControl : PopupControl
{
    public tk2dUIItem btn_OK, btn_Yes, btn_No;
    public TextLabel mainText;
    public TextMesh titleText;
    public GameObject titleObj;
	public tk2dSlicedSprite backImgSliceSp;

    private tk2dSprite BtnTextSprite;

    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);

        btn_OK.OnClick += TouchOkButton;
        btn_Yes.OnClick += TouchYesButton;
        btn_No.OnClick += TouchNoButton;


        btn_OK.gameObject.SetActive(m_pPopupData.type == PopupType.Notice);

        btn_Yes.gameObject.SetActive(m_pPopupData.type == PopupType.Choise);
        btn_No.gameObject.SetActive(m_pPopupData.type == PopupType.Choise);

        // A custom name replaces the first tk2dSprite found under the button's first child. An
        // empty name, or a button with no children, keeps the existing label.
        if( _popupData.OkImgName != string.Empty && btn_OK.transform.childCount > 0 )
        {
            BtnTextSprite = btn_OK.transform.GetChild(0).GetComponentInChildren<tk2dSprite>();

            if( BtnTextSprite != null)
            {
                BtnTextSprite.SetSprite(_popupData.OkImgName);
            }
        }

        if (_popupData.YesImgName != string.Empty && btn_Yes.transform.childCount > 0)
        {
            BtnTextSprite = btn_Yes.transform.GetChild(0).GetComponentInChildren<tk2dSprite>();

            if (BtnTextSprite != null)
            {
                BtnTextSprite.SetSprite(_popupData.YesImgName);
            }
        }

        if (_popupData.NoImgName != string.Empty && btn_No.transform.childCount > 0)
        {
            BtnTextSprite = btn_No.transform.GetChild(0).GetComponentInChildren<tk2dSprite>();

            if (BtnTextSprite != null)
            {
                BtnTextSprite.SetSprite(_popupData.NoImgName);
            }
        }

        // titleObj is only ever switched on here; with no title it keeps whatever state the prefab
        // gave it.
        if( !string.IsNullOrEmpty( _popupData.title ) )
        {
            titleText.text = _popupData.title;
            titleObj.SetActive(true);
        }

        // The body is taken from subtext, not infotext.
        mainText.text = m_pPopupData.subtext;
        mainText.maxWidth   = 560;

        BringIn();
    }
}
