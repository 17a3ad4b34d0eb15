/*
 * Keeps a per-user, per-market list of AccountData entries, one expected per server ID, saved in
 * PlayerPrefs as a JSON list of each entry's JSON string. The instance getter creates the
 * singleton and runs init, which loads the saved entries and drops any whose server ID NetManager
 * does not list. reciveAccInfo merges entries sent by the server, and updateLocalAccInfo writes
 * the current player's nickname, RepMonIdx and level into the current server's entry; both persist
 * through saveAccountInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class AccountManager {
	static AccountManager m_pAccoutMain = null;
	public static AccountManager instance {
		get {
			if(m_pAccoutMain == null){
				m_pAccoutMain = new AccountManager();
				m_pAccoutMain.init();
			}
			return m_pAccoutMain;
		}
	}

	/// <summary>
	/// Clearing the singleton makes the next instance access build a new object and reload from
	/// PlayerPrefs.
	/// </summary>
	public void OnApplicationQuit(){
		m_pAccoutMain = null;
	}

	string ServerAccKey;

	List<AccountData> m_accountList = new List<AccountData>();

	string UserDataLst = "UserDataLst";

	public string AccKey{
		get{
			return string.Format("AccInfo{0}_{1}", PlatformManager.instance.userID, PlatformManager.instance.MarketID);
		}
	}
	public void init(){
		ServerAccKey = string.Format("SAcc{0}_{1}", PlatformManager.instance.userID, PlatformManager.instance.MarketID);
		if(PlayerPrefs.HasKey (AccKey)) {
			var stAccountList = (List<object>)MiniJSON.Json.Deserialize(PlayerPrefs.GetString(AccKey));
			if (null != stAccountList) {
				AccountData stAccountData = null;
				for( int i = 0; i < stAccountList.Count; i++ ){
					stAccountData = new AccountData(stAccountList[i].ToString());
					if(NetManager.instance.haveServerList(stAccountData.m_nServerID)){
						m_accountList.Add(stAccountData);
					}
				}
			}
		}
	}
	public bool haveServerData{
		get{
			return PlayerPrefs.HasKey(ServerAccKey);
		}
	}
	/// <summary>
	/// An entry whose server ID is already present is skipped, including a repeat later in the same
	/// list, so existing local data is kept. The ServerAccKey flag is set even when UserDataLst is
	/// absent, which is what haveServerData reports.
	/// </summary>
	public void reciveAccInfo(Dictionary<string, object> _serverData){
		if(_serverData.ContainsKey(UserDataLst)){
			bool _bUpdate = false;
			List<object> listData = JsonDecode.toList(UserDataLst, _serverData);
			AccountData pAccData = null;
			for ( int i = 0; i < listData.Count; i++ ){
				pAccData = new AccountData((Dictionary<string,object>)listData[i]);
				if(getAccountData(pAccData.m_nServerID) == null){
					m_accountList.Add(pAccData);
					_bUpdate = true;
				}
			}
			if(_bUpdate){
				saveAccountInfo();
			}
		}
		PlayerPrefs.SetInt(ServerAccKey, 1);
	}
	/// <summary>
	/// With isLoginUpdate true, an existing entry is left unchanged; a missing entry is always
	/// created, filled and saved.
	/// </summary>
	public void updateLocalAccInfo(bool isLoginUpdate){
		AccountData pAccData = getAccountData(URLData.ServerData.Index);
		if(pAccData == null){
			pAccData = new AccountData(URLData.ServerData.Index);
			m_accountList.Add(pAccData);
		}
		else if(isLoginUpdate){
			return;
		}
		pAccData.m_sNickName = UserMain.instance.playerNickName;
		pAccData.m_nRepMonIdx = UserMain.instance.RepMonIdx;
		pAccData.m_nLv = UserMain.instance.playerLv;
		saveAccountInfo();
	}

	void saveAccountInfo(){
		List<string> listAccount = new List<string>();
		for (int i = 0; i < m_accountList.Count; i++) {
			listAccount.Add(m_accountList[i].getJsonStr());
		}
		
		PlayerPrefs.SetString(AccKey, MiniJSON.Json.Serialize(listAccount));
	}

	/// <summary>
	/// Linear search returning the first entry with a matching server ID, or null when none
	/// matches.
	/// </summary>
	public AccountData getAccountData(int nServerID){
		for(int i = 0; i < m_accountList.Count; i++){
			if(m_accountList[i].m_nServerID == nServerID){
				return m_accountList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the live list, so changes made by callers persist and are written on the next save.
	/// </summary>
	public List<AccountData> accountList{
		get {
			return m_accountList;
		}
	}
}
