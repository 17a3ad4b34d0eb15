/*
 * Shows one entry in a friend list and drives its three buttons: cutting the friendship, sending a
 * friendship bell gift, and opening the friend's detail view. Initialize stores the friend's data
 * and the owner's delete callback, and Start hooks the button handlers. Each action goes through a
 * confirm popup or a server request whose callback then updates this item. After a cut succeeds,
 * the item reports itself through the callback and destroys its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyBroListItem : MonoBehaviour
{
    private BroData m_BroData;
    public BroData broData { get { return m_BroData; } }

    public BroInfo m_BroInfo;

    public tk2dUIItem m_BroCutBtn;

    public tk2dUIItem m_WtBellPresentBtn;
    public tk2dSlicedSprite m_WtGiftBtnImg;
    public tk2dSprite m_WtGiftTextImg;
    public tk2dSprite m_WtIconImg;
    public tk2dTextMesh m_WtGiftTextCount;

    public tk2dUIItem m_broInfoBtn;
    DeleteMyBroListItemDel m_Del;

    private void Start()
    { 
        m_BroCutBtn.OnClick += BroCut;
        m_WtBellPresentBtn.OnClick += WtBellPresent;
        m_broInfoBtn.OnClick += TouchBroInfo;
    }

    public void Initialize(BroData _data, DeleteMyBroListItemDel _del)
    {
        m_BroData = _data;

        m_BroInfo.set_Data(m_BroData);
        m_Del = _del;

        // The gift button starts enabled only when no gift has been sent today; a true
        // TodayPresent greys it out and disables the click.
        set_WtBtnActive(!m_BroData.TodayPresent);
        m_WtGiftTextCount.text = 10.ToString();
    }

    //    우정의 종 사용 여부에 따른 버튼 상태 변경
    private void set_WtBtnActive(bool _bActive)
    {
        if (_bActive)
        {
            m_WtGiftBtnImg.SetSprite(TextData.CommonButton_nOn);

            m_WtGiftTextImg.color = Color.white;
            m_WtIconImg.color = Color.white;
            m_WtGiftTextCount.color = Color.white;

            m_WtBellPresentBtn.enabled = true;
        }
        else
        {
            m_WtGiftBtnImg.SetSprite(TextData.CommonButton_Disable);

            m_WtGiftTextImg.color = Color.gray;
            m_WtIconImg.color = Color.gray;
            m_WtGiftTextCount.color = Color.gray;

            m_WtBellPresentBtn.enabled = false;
        }
    }

    private void BroCut()
    {
        //Alert - 절교 하시시겠습니까

        PopupData pData = new PopupData(PopupType.Choise, string.Empty, TextData.BroUIText[12], BroCutPopResult);
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, pData);
    }

    private void BroCutPopResult(PopResult _result, object _param)
    {
        // Only a Yes answer sends the cut request; any other result closes the popup without
        // change.
        if (_result == PopResult.Yes)
        {
            NetManager.instance.SendBroCut(m_BroData.ConnectionIdx, BroCutReceive);
        }
    }

    private void BroCutReceive(Dictionary<string, object> data)
    {
        // The owner's callback runs before Destroy, so it can drop its reference to this item
        // while the item still exists.
        m_Del(this);

        Destroy(gameObject);
    }

    private void WtBellPresent()
    {
        //Alert - 우정의 종을 전달하시겠습니까

        PopupData pData = new PopupData(PopupType.Choise, string.Empty, string.Format(TextData.BroUIText[13], 10), WtBellPresentPopResult);
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, pData);
    }

    private void WtBellPresentPopResult(PopResult _result, object _param)
    {
        // Unlike the cut popup, an OK result is accepted here as well as Yes.
        if (_result == PopResult.Yes || _result == PopResult.OK)
        {
            NetManager.instance.Send_BroActPwGift(m_BroData.ConnectionIdx, WtBellPresentReceive);
        }
    }

    private void WtBellPresentReceive(Dictionary<string, object> data)
    {
        set_WtBtnActive(false);
        m_BroData.TodayPresent = true;
    }

    public void Release()
    {
        m_BroInfo.Release();
    }

    private void TouchBroInfo()
    {
        NetManager.instance.GetPartyInfo(m_BroData.UserID, 2, recivePartyData);
    }

    private void recivePartyData(Dictionary<string, object> _pData)
    {
        // The detail menu reads UIBroData, so it is filled with the party reply before the menu is
        // added.
        BroManager.instance.UIBroData = m_BroData;
        BroManager.instance.UIBroData.setUnitData(_pData);
        UIManager.instance.addUIMenu(UI_InfoType.BroDetailInfo);
    }
}
