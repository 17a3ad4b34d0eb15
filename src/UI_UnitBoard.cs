/*
 * Shows one unit's message board: the unit's icon and name, a five-star rating, a scrollable list
 * of posts, a button that fetches more posts and a write button. The post data and paging cursor
 * live in UnitBoardMain; this panel reads it, and server replies are handed back to UnitBoardMain
 * before the list is rebuilt. BringIn wires the buttons and loads the unit table once, then
 * refreshValue redraws the stars and rebuilds the list. List items are pooled by position and
 * reused on each rebuild, and surplus items are destroyed. Writing opens the touch keyboard, and a
 * coroutine polls it each frame until it closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_UnitBoard : UIBase
{
    public tk2dUIItem m_writeBtn;
    public tk2dUIItem m_closeBtn;
    public tk2dUIItem m_addListBtn;

    public TextMesh m_unitName;

    public Transform m_unitIconTrans;

    public tk2dTiledSprite[] m_starSprite;
    public TextMesh m_starInfo;
    public tk2dUIItem m_starBtn;

    public tk2dUIScrollableArea m_list;
    public Transform m_listTrans;

    public GameObject m_pInputBack;
    public TextLabel m_pInputText;

    public tk2dUIItem m_storyBtn;

    /// <summary>
    /// Pool of list items, indexed by position in the current list. makeListItem only appends to
    /// it, and the end of makeBaseBoardList trims the unused tail.
    /// </summary>
    List<UnitBoardListItem> m_boardList = new List<UnitBoardListItem>();

    Unit_IconObj m_UnitIcon;
    UnitTableData m_pUnitTable;

    /// <summary>
    /// Running downward offset of the next item from the list top. After a rebuild it also becomes
    /// the scroll content length.
    /// </summary>
    float m_nextListY;
    /// <summary>
    /// One position vector is shared by every placed item and the add button. Only y is changed, so
    /// all of them keep z = -5.
    /// </summary>
    Vector3 m_nListPos = new Vector3(0, 0, -5);
    /// <summary>
    /// Items are stacked downward from this y. For example, the first item sits at 210; if its
    /// background is 100 high, the next one sits at 210 - 105 = 105.
    /// </summary>
    readonly float m_nListStartY = 210;

    /// <summary>
    /// The list-item prefab is loaded from Resources on first need and then kept.
    /// </summary>
    Object m_pListObj;

    TouchScreenKeyboard keyboard;
    /// <summary>
    /// Holds the typed text while the keyboard is open, then the checked text that was sent;
    /// reciveWrite reads it when the reply arrives.
    /// </summary>
    string keyBoardText;
    public override void BringIn()
    {
        base.BringIn();

        UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
        UIManager.instance.hide_BotBtn(true);

        // Handlers are subscribed only on the first BringIn, so later BringIns do not add them
        // twice.
        if (!m_bInit)
        {
            m_bInit = true;

            m_pInputBack.SetActive(false);

            m_writeBtn.OnClick += TouchWrite;
            m_closeBtn.OnClick += TouchClose;
            m_addListBtn.OnClick += TouchAddList;
            m_starBtn.OnClick += TouchSetStar;
            m_storyBtn.OnClick += TouchStory;

            // The unit comes from UnitBoardMain's table ID. If it has no table entry, the UI is
            // dismissed, but refreshValue below still runs.
            m_pUnitTable = TableDataManager.instance.get_UnitTable(UnitBoardMain.instance.nTableID);

            if (m_pUnitTable != null)
            {
                m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_unitIconTrans, Vector3.zero);
                m_UnitIcon.set_UnitData(m_pUnitTable);
                m_UnitIcon.m_Mask2.SetActive(false);

                m_unitName.text = m_pUnitTable.name;
            }
            else
            {
                UIManager.instance.Dismiss_UI();
            }
        }

        refreshValue();
    }

    public override void refreshValue()
    {
        base.refreshValue();

        // Reuses the star popup's callback with Yes, so the stars are redrawn from
        // UnitBoardMain.ItrNum exactly as after confirming the popup.
        starPopResult(PopResult.Yes, null);
        makeBaseBoardList();
    }

    void makeBaseBoardList()
    {
        // Counts the items used in this pass and serves as the next pool index.
        int nListNum = 0;
        m_nextListY = 0;

        // The user's own post goes first, and checkBest decides whether it is drawn as a best
        // post.
        if (UnitBoardMain.instance.myBoardData != null)
        {
            makeListItem(UnitBoardMain.instance.checkBest(UnitBoardMain.instance.myBoardData),
                UnitBoardMain.instance.myBoardData, nListNum++);
        }

        for (int i = 0; i < UnitBoardMain.instance.bestList.Count; i++)
        {
            // Posts that checkMyBoard matches are skipped so the user's own post is not listed
            // twice.
            if (!UnitBoardMain.instance.checkMyBoard(UnitBoardMain.instance.bestList[i]))
            {
                makeListItem(true, UnitBoardMain.instance.bestList[i], nListNum++);
            }
        }

        for (int i = 0; i < UnitBoardMain.instance.normalList.Count; i++)
        {
            if (!UnitBoardMain.instance.checkMyBoard(UnitBoardMain.instance.normalList[i]))
            {
                makeListItem(false, UnitBoardMain.instance.normalList[i], nListNum++);
            }
        }
        
        m_addListBtn.gameObject.SetActive(UnitBoardMain.instance.isAddList);
        if (UnitBoardMain.instance.isAddList)
        {
            // The add button goes 30 below the current list bottom, and 70 is reserved for it in
            // the content length.
            m_nListPos.y = m_nListStartY - (m_nextListY + 30);
            m_addListBtn.transform.localPosition = m_nListPos;

            m_nextListY += 70;
        }

        m_list.ContentLength = m_nextListY;

        // The write button is shown only while the user has no post on this board.
        m_writeBtn.gameObject.SetActive(UnitBoardMain.instance.myBoardData == null);

        // Destroys pooled items left over from a longer earlier list. The loop runs backward so
        // RemoveAt does not shift indices still to be visited.
        for (int i = m_boardList.Count - 1; i >= nListNum; i--)
        {
            Debug.Log("Remove board List");
            Destroy(m_boardList[i].gameObject);
            m_boardList.RemoveAt(i);
        }
    }
    void makeListItem(bool _isBest, BoardData _pData, int nListNum)
    {
        // Indices arrive in order 0, 1, 2…, so a new item is created only when the pool has
        // exactly nListNum entries.
        if (nListNum >= m_boardList.Count)
        {
            if (m_pListObj == null)
            {
                m_pListObj = Resources.Load("UI_RH/ListItem/UnitBoardListItem");
            }

            var objTemp = Instantiate(m_pListObj) as GameObject;
            objTemp.transform.parent = m_listTrans;
            m_boardList.Add(objTemp.GetComponent<UnitBoardListItem>());
        }

        m_boardList[nListNum].setBoardData(_isBest, _pData);

        m_nListPos.y = m_nListStartY - m_nextListY;
        m_boardList[nListNum].transform.localPosition = m_nListPos;

        // Advances by the item's background height plus a 5-unit gap, so items of different
        // heights stack without overlap.
        m_nextListY += m_boardList[nListNum].m_backSprite.dimensions.y + 5;
    }


    public override void backPopUp()
    {
        base.backPopUp();
        UIManager.instance.BringIn_UI();
    }

    void TouchWrite()
    {
        // Keeps the platform's own text field shown above the keyboard.
        TouchScreenKeyboard.hideInput = false;
        keyboard = TouchScreenKeyboard.Open(string.Empty,
           TouchScreenKeyboardType.Default, false, false, false, false);
        m_pInputBack.SetActive(true);

        // The keyboard has no callback here, so its state is polled once per frame by the
        // coroutine.
        StartCoroutine(TouchScreenKeyboardLoop());
    }

    IEnumerator TouchScreenKeyboardLoop()
    {
        // Mirrors the typed text into the on-screen label each frame while the keyboard is open
        // and not finished.
        while (keyboard != null && !keyboard.done && keyboard.active)
        {
            keyBoardText = keyboard.text;
            m_pInputText.text = keyBoardText;
            yield return 0;
        }
        
        // Only a finished keyboard sends text; a cancelled or closed keyboard just hides the input
        // backdrop.
        if (keyboard != null && keyboard.done)
        {
            sendWrite(keyboard.text);
        }
        else
        {
            m_pInputBack.SetActive(false);
        }
    }

    void sendWrite(string _Text)
    {
        // If checkWords returns null or empty, a notice popup is shown and nothing is sent.
        keyBoardText = ChattingData.checkWords(_Text);
        if (string.IsNullOrEmpty(keyBoardText))
        {
            PopUpManager.instance.addTimePopDialog(TextData.ChattingUIText[0]);
        }
        else
        {
            // The text is encoded by UnitBoardMain before sending, and reciveWrite handles the
            // reply.
            NetManager.instance.Send_writeBoard(m_pUnitTable.tableID,
                UnitBoardMain.instance.EncodeBoardText(keyBoardText), reciveWrite);
        }

        // The input backdrop is hidden right away in both branches, without waiting for the server
        // reply.
        m_pInputBack.SetActive(false);
    }

    void reciveWrite(Dictionary<string, object> _pData)
    {
        // Passes the stored checked text, not the reply, as the post's text.
        UnitBoardMain.instance.setWriteResult(keyBoardText, _pData);
        makeBaseBoardList();
    }

    void TouchAddList()
    {
        Debug.LogError(UnitBoardMain.instance.m_nLastBrdIdx);
        // Only a positive last post index triggers a request. The last normal-post date and index
        // are sent as the paging cursor.
        if (UnitBoardMain.instance.m_nLastBrdIdx > 0)
        {
            NetManager.instance.Send_UnitBoardList(UnitBoardMain.instance.nTableID,
                UnitBoardMain.instance.m_nLastNorDate, UnitBoardMain.instance.m_nLastBrdIdx, reciveAddBoardList);
        }
    }
    void reciveAddBoardList(Dictionary<string, object> _pData)
    {
        UnitBoardMain.instance.addBoardData(_pData);
        // Uses the full refreshValue, so the stars are redrawn as well as the list.
        refreshValue();
    }

    void TouchClose()
    {
        UIManager.instance.release_UI();
    }

    void TouchSetStar()
    {
        // starPopResult is the popup callback, so answering Yes redraws the stars.
        PopupData pData = new PopupData(PopupType.Choise, TextData.PopUpText[12],
            TextData.PopUpText[13], starPopResult);
        PopUpManager.instance.addPopDialog(PopUpUI.UnitBoardStarPop, pData);
    }

    void TouchStory()
    {
        PopupData pData = new PopupData(PopupType.Notice, m_pUnitTable.name, 
            TextData.get_heroStory(m_pUnitTable.tableID));
        pData.set_Object(m_pUnitTable.tableID);
        PopUpManager.instance.addPopDialog(PopUpUI.HeroStoryPopUp, pData);
    }

    /// <summary>
    /// Each of the five stars is 26 wide times the remaining rating clamped to 0..1. For example,
    /// ItrNum 3.5 gives widths 26, 26, 26, 13 and 0. Any answer other than Yes changes nothing.
    /// </summary>
    void starPopResult(PopResult _res, object _param)
    {
        if (_res == PopResult.Yes)
        {
            Vector2 t_spriteSize = new Vector2(26, 26);
            float t_iterNum = UnitBoardMain.instance.ItrNum;

            for (int i = 0; i < 5; i++)
            {
                t_spriteSize.x = 26 * Mathf.Clamp(t_iterNum, 0, 1);
                m_starSprite[i].dimensions = t_spriteSize;
                t_iterNum--;
            }

            m_starInfo.text = TextData.FormatText(TextData.UnitUIText[9], UnitBoardMain.instance.ItrNum);
        }
    }
}
