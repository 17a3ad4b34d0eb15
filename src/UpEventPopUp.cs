/*
 * Lists the rewards of the update event as a centered row of item icons and offers a button that
 * opens the market page and one that declines.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpEventPopUp : PopupControl
{
    public tk2dUIItem btn_Yes;
    public tk2dUIItem btn_No;

    tk2dSprite BtnTextSprite;
    public TextLabel mainText;
    public TextReSize titleText;

    public Transform rewardTr;

    List<Item_IconObj> m_ItemList = new List<Item_IconObj>();
    float m_fItemWid = 100;
    
    public override void Release()
    {
        // Icons created in initPopUp are released here, before the base release.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].Release();
        }

        m_ItemList.Clear();
        base.Release();
    }

    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);

        this.btn_Yes.OnClick += this.TouchUpButton;
        this.btn_No.OnClick += this.TouchNoButton;        

        int num = UserMain.instance.m_upEvtRewardList.Count;

        for (int i = 0; i < num; i++)
        {
            EventRewardData rewardData = UserMain.instance.m_upEvtRewardList[i];

            Item_IconObj _cObj = UIManager.instance.MakeItemIconObj(rewardTr, get_Pos(i, num));
            _cObj.transform.localScale = Vector3.one;

            _cObj.set_IconData((MoneyType)rewardData.ItTp, rewardData.ItIdx);
            // Each icon shows the reward item's type, index and count from the user's event reward
            // list.
            _cObj.set_HaveNum(rewardData.ItNum);

            m_ItemList.Add(_cObj);
        }

        titleText.text = TextData.EventUIText[16];
        mainText.text = TextData.EventUIText[17];

        BringIn();
    }

    Vector3 get_Pos(int _index, int _totalNum)
    {
        // Centers the row around x 0 at 100 per icon: 3 icons start at -150 + 50 = -100 and sit at
        // -100, 0 and 100.
        float startX = (_totalNum * m_fItemWid) / -2 + (m_fItemWid / 2);
        
        return new Vector3(startX + (_index * m_fItemWid), 0, 0);
    }

    void TouchUpButton()
    {
        // Opens the market page; this handler does not itself close the popup.
        Application.OpenURL(URLData.MarketURL);
    }
}
