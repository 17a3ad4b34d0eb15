/*
 * Lets the player pick a game server from NetManager.instance.m_serverList. The list is built
 * once, on the first BringIn, with rows that call back through subServerListSelectDel, and the
 * entry matching URLData.LastPlayServer is shown in the last login labels. If the account has no
 * server data yet, the first server whose Status is not 2 is set as current and account info is
 * requested before the rows are refreshed. Picking a row sets URLData.ServerData and closes the
 * menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_SelectServer : UIBase
{
    public tk2dUIScrollableArea mainServerList;                 //서버 리스트 스크롤
    public Transform mainServerListParents;                     //서버 아이템들 부모 오브젝트

    private List<ServerListItem> m_mainServerList = new List<ServerListItem>();         //서버리스트용 오브젝트들
    private int m_nLastPlayServerIndex;                         //마지막 접속 아이템 인덱스 넘버

    public TextMesh m_lastLoginServerName;                      //마지막 접속 서버 명
    public TextMesh m_lastLoginServerStatus;                    //마지막 접속 서버 상태
    public TextLabel m_lastLoginTitle;
    public tk2dUIItem m_outBtn;

    //해더용
    public TextMesh m_TitleServerName;
    public TextMesh m_TitleServerStatus;
    public TextMesh m_TitleServerLv;

    void TouchOut()
    {
        // Closes this UI and then refreshes the menu control underneath it.
        UIManager.instance.release_UI();
        UIManager.instance.refreshMenuControl();
    }

    public override void BringIn()
    {
        base.BringIn();
        if (m_bInit == false)
        {
            m_bInit = true;
            m_outBtn.OnClick += TouchOut;

            m_TitleServerName.text = TextData.TitleText[12];
            m_TitleServerStatus.text = TextData.TitleText[13];
            m_TitleServerLv.text = TextData.GuildUIText[20];

            // Stays -1 when no server index matches; if several match, the last one wins.
            m_nLastPlayServerIndex = -1;

            for (int i = 0; i < NetManager.instance.m_serverList.Count; i++)
            {
                if (NetManager.instance.m_serverList[i].Index == URLData.LastPlayServer)
                {
                    m_nLastPlayServerIndex = i;
                }
            }
            m_lastLoginTitle.text = TextData.TitleText[14];
            MakeServerList();   //서버 리스트 만들기
        }
    }

    void MakeServerList()
    {
        int t_mainServerCnt = NetManager.instance.m_serverList.Count;
        GameObject t_go = null;

        for (int i = 0; i < t_mainServerCnt; i++)
        {
            t_go = Instantiate(Resources.Load("UI_RH/TitleUI/ServerListItem")) as GameObject;
            t_go.transform.parent = mainServerListParents;
            // Rows are spaced 50 apart from 160 down: row 0 at 160, row 3 at 10.
            t_go.transform.localPosition = new Vector3(0f, 160f - i * 50f, 0f);
            m_mainServerList.Add(t_go.GetComponent<ServerListItem>());
            m_mainServerList[i].setServerData(NetManager.instance.m_serverList[i], subServerListSelectDel);
        }
        // Matches the 50 spacing, so 4 servers give a length of 200.
        mainServerList.ContentLength = t_mainServerCnt * 50f;

        ServerData t_firstServerData = null;
        for (int i = 0; i < NetManager.instance.m_serverList.Count; i++)
        {
            if (i == m_nLastPlayServerIndex)
            {
                // Shows the list entry at this index, so the labels follow the last played server.
                m_lastLoginServerName.text = NetManager.instance.m_serverList[i].serverText;
                m_lastLoginServerStatus.text = NetManager.instance.m_serverList[i].statusText;
            }

            // Picks the first server whose Status is not 2, the same status that TouchGameStart
            // treats as not yet open.
            if (t_firstServerData == null &&
                NetManager.instance.m_serverList[i].Status != 2)
            {
                t_firstServerData = NetManager.instance.m_serverList[i];
            }
        }

        //하나도 체크된게 없다는 이야기.
        if (!AccountManager.instance.haveServerData && t_firstServerData != null)
        {
            //강제로 첫번째 서버 정보 수신 하라고 함.
            URLData.ServerData = t_firstServerData;
            // The connection endpoints are switched to that server before the account request is
            // sent.
            URLData.WebServerURL = t_firstServerData.WebUrl;
            SocketData.ServerIp = t_firstServerData.SocketIP;
            SocketData.ServerPort = t_firstServerData.SocketPort;
            NetManager.instance.getAccountInfo(reciveAccountInfo);
        }
        else
        {
            // Without the forced request, the rows refresh at once; otherwise reciveAccountInfo
            // refreshes them.
            UpdateServerList();
        }
    }

    void UpdateServerList()
    {
        for (int i = 0; i < m_mainServerList.Count; i++)
        {
            m_mainServerList[i].updateList();
        }
    }

    /// <summary>
    /// Matches by the server's Index field, not by list position; if nothing matches, the selection
    /// stays and the menu stays open.
    /// </summary>
    void subServerListSelectDel(int _nServerIdx)
    {
        for (int i = 0; i < NetManager.instance.m_serverList.Count; ++i)
        {
            if (NetManager.instance.m_serverList[i].Index == _nServerIdx)
            {
                URLData.ServerData = NetManager.instance.m_serverList[i];
                TouchOut();
                break;
            }
        }
    }

    void reciveAccountInfo(Dictionary<string, object> _pData)
    {
        // Null data skips the account update, but the rows are still refreshed.
        if (_pData != null)
        {
            AccountManager.instance.reciveAccInfo(_pData);
        }

        UpdateServerList();
    }
}
