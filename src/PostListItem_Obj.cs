/*
 * Shows one mail entry in a scrollable list and turns a short, mostly still touch into opening
 * that mail. A press records the pointer and subscribes Touch_Move to the UI manager's per-frame
 * input event, where vertical movement cancels the tap. Release unsubscribes and, if it is still a
 * tap, opens either an info popup or, for posts with pstPasIDX 23, a user search followed by an
 * invite popup. Both popups report back through PostReadDel, which forwards to the delegate given
 * in set_PostData.
 */
using UnityEngine;
using System.Collections.Generic;

public class PostListItem_Obj : MonoBehaviour
{
    private PostData m_PostData;
    public PostData postData { get { return m_PostData; } }

    public Item_IconObj m_ItemIcon;
    public Transform m_IconTr;
    public TextMesh m_PostTitle;
    public TextMesh m_Sender;
    public TextMesh m_Date;
    
    public tk2dUIItem m_Obj;

    private PostListItemDel m_ClickDel;
    private PostReadDel m_PostReadDel;

    private bool bTouch;
    Vector3 touchStartPos;

    void Start()
    {
        m_Obj.OnDown += Touch_Down;
        m_Obj.OnRelease += Touch_Release;
    }

    public void Refresh()
    {
        // Recomputes the sprite from the current read and item state, so call it after the post
        // changes, for example once it is marked read.
        m_ItemIcon.set_IconData(MoneyType.Post, SpriteIndex());
    }

    public void set_PostData(PostData _data, PostReadDel _del)
    {
        m_PostData = _data;
        m_PostReadDel = _del;

        // Each call creates a new icon under m_IconTr and replaces the m_ItemIcon reference.
        make_PostIcon();

        // Without table data the title and sender keep their previous text; only the date is
        // always written.
        if(m_PostData.tableData != null)
        {
            m_PostTitle.text = m_PostData.tableData.title;
            m_Sender.text = string.Format("{0} : {1}", TextData.PostUIText[0], m_PostData.sendName);
        }

        m_Date.text = m_PostData.date;
    }

    private void make_PostIcon()
    {        
        m_ItemIcon = UIManager.instance.MakeItemIconObj(m_IconTr, Vector3.zero);
        m_ItemIcon.set_IconData(MoneyType.Post, SpriteIndex());
        
        m_ItemIcon.hide_HaveNum(true);
    }

    int SpriteIndex()
    {
        int iconIndex = 0;
        
        // Attached items take priority over read state, so a read post with an item still gets 52.
        if (m_PostData.bHaveItem)
        {
            iconIndex = 52;
        }
        else if (m_PostData.isRead)
        {
            iconIndex = 51;
        }
        else
        {
            iconIndex = 50;
        }
        
        return iconIndex;
    }

    private void Touch_Down()
    {
        bTouch = true;
        touchStartPos = Input.mousePosition;
        // Removing before adding keeps a single subscription even if two presses arrive without a
        // release.
        tk2dUIManager.Instance.OnInputUpdate -= this.Touch_Move;
        tk2dUIManager.Instance.OnInputUpdate += this.Touch_Move;
    }

    void OnDestroy()
    {
        if (tk2dUIManager.Instance != null)
            tk2dUIManager.Instance.OnInputUpdate -= this.Touch_Move;
    }

    private void Touch_Move()
    {
        if(bTouch)
        {
            float temp = Mathf.Abs(touchStartPos.y - Input.mousePosition.y);

            // A vertical drag of 20 pixels or more counts as list scrolling and cancels the tap
            // for the rest of this touch.
            if (temp >= 20) bTouch = false;
        }
    }
    
    private void Touch_Release()
    {
        tk2dUIManager.Instance.OnInputUpdate -= this.Touch_Move;
        if (bTouch)
        {
            if (m_PostData.pstPasIDX != 23)
            {
                PopupData temp = new PopupData(PopupType.None, null, null, PostReadDel);
                temp.set_Object(m_PostData);
                PopUpManager.instance.addPopDialog(PopUpUI.Post_InfoWindow, temp);
            }
            else
            {
                NetManager.instance.SendBroSearch(m_PostData.sendName, BroUserSearch);
            }
        }
    }
    
    void PostReadDel(PopResult _res, object _o)
    {
        if (_res == PopResult.Yes)
        {
            bool temp = false;           
            if(_o != null)
            {
                // The popup's result object, when present, must be a boxed bool.
                temp = (bool)_o;
            }            
            
            // Reports true if the popup said so, or if the post has an item or is type 23, so the
            // list owner gets one flag for all three cases.
            m_PostReadDel(this, temp || (m_PostData.bHaveItem) || (m_PostData.pstPasIDX == 23));
        }
    }
    
    void BroUserSearch(Dictionary<string, object> data)
    {        
        Dictionary<string, object> _t = JsonDecode.toDic(JsonKey.UserInfo, data);
        
        // Takes the first entry of the Data list, itself a list, as the found user's fields.
        List<object> _aList = (List<object>)((List<object>)_t[JsonKey.Data])[0];

        PopupData temp = new PopupData(PopupType.None, null, null, PostReadDel);

        temp.set_Object(m_PostData);
        temp.set_Object2(new BroData(_aList, BroDataType.RecommendBro));

        PopUpManager.instance.addPopDialog(PopUpUI.Post_BroInviteWindow, temp);
    }
}
