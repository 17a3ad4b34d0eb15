/*
 * Drives the running game through its lobby and account screens by tapping named buttons and
 * stepping frames. It then checks the current screen and popup, on-screen texts and the requests
 * recorded by GameSession.Server. Each test starts from GameSession.ToLobby(), and the session is
 * shared by every test, so values a test changes are put back before it ends. FrameLoop.RunUntil
 * steps frames until a condition holds, which lets server replies and screen loads finish.
 * LastRequest picks the newest recorded request of a name so its fields can be read.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyAndAccountTests
{
	/// <summary>
	/// Returns the first loaded object of type T that Unity finds, or null when none is loaded; the
	/// tests use it to reach the window the previous tap opened.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>
	/// Takes the most recent request of that name, so an earlier request of the same name from
	/// another test is not the one read; null when none has been sent.
	/// </summary>
	static GameServer.ReceivedRequest LastRequest(string name)
	{
		return GameSession.Server.Requests.LastOrDefault(r => r.Name == name);
	}

	[Fact]
	public void TheLobbyTopBarShowsThePlayerAndItsButtonsOpenScreensAndNotices()
	{
		GameSession.ToLobby();
		TopUIControl top = UIManager.instance.TopUiCont;
		Assert.Equal("50000", top.m_Gold.text);
		Assert.Equal("30", top.m_UserLevel.text);
		Assert.Equal(UserMain.instance.playerNickName, top.m_UserName.text);
		// The bell text is template 11 of StatInfoText filled with the current and the maximum
		// WtBell points, so the expectation follows those values whatever they are.
		Assert.Equal(string.Format(TextData.StatInfoText[11], UserMain.instance.playerPoint(MoneyType.WtBell), UserMain.instance.maxWtBellPoint), top.m_WtBell.text);

		GameSession.Tap("m_Btn_Gold");
		Assert.Equal(PopUpUI.ChargeGoldPopUp, GameSession.Popup);
		// The device's back key closes the top popup, and with none it goes back a screen.
		Input.SetKeyDown(KeyCode.Escape);
		// Escape is set once, then up to 100 frames are stepped until no popup is open.
		Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.None, 100));

		// A notice new since the last visit opens when the lobby comes back.
		UserMain.instance.noticeData.setData(new System.Collections.Generic.List<object> {
			new System.Collections.Generic.Dictionary<string, object> { { "IDX", 9001L }, { "Text", "Server check at noon." } } });
		// Leaving for the dungeon map with a plain tap sets up the return to the lobby, which is
		// when the new notice is checked.
		GameSession.Tap("m_DungeonBtn");
		Assert.Equal(UI_InfoType.DungeonMainUI, GameSession.Screen);
		// The map takes the key once it has opened and loaded; the player presses again till then.
		Assert.True(FrameLoop.RunUntil(() => {
			// Returning true as soon as the lobby is back stops further Escape presses, which
			// would otherwise close the notice popup that opens next.
			if (GameSession.Screen == UI_InfoType.Lobby_Menu)
				return true;
			Input.SetKeyDown(KeyCode.Escape);
			return false;
		}, 100));
		// Five more frames give the lobby time to open the notice before its popup type and text
		// are read.
		FrameLoop.Run(5);
		Assert.Equal(UI_InfoType.Lobby_Menu, GameSession.Screen);
		Assert.Equal(PopUpUI.BigPop, GameSession.Popup);
		Assert.Equal("Server check at noon.", PopUpManager.instance.getLastPopUp().GetComponent<EvdafenTextPopControl>().mainText.text);
		GameSession.ToLobby();
	}

	[Fact]
	public void TheOptionsSwitchSoundAndLowModeAndTheProfileChangesTheNicknameFrameAndCoupon()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_OptionBtn");
		Assert.Equal(UI_InfoType.OptionSetting_Window, GameSession.Screen);
		OptionSetting_Window option = Find<OptionSetting_Window>();
		// The options window shows the account ID after an "ID:" prefix.
		Assert.Equal("ID:" + UserMain.instance.UserID, option.m_userIDText.text);
		GameSession.Tap("m_opBtn");
		Assert.True(option.m_opPanel.activeSelf);
		bool bgm = SoundManager.instance.BgSoundOn;
		// Option toggles are addressed by their array index, the SystemOption value; tapping twice
		// puts the sound setting back to where it started.
		GameSession.Tap("m_aSystemOptionBtn[" + (int)SystemOption.BgmSound + "]");
		Assert.Equal(!bgm, SoundManager.instance.BgSoundOn);
		GameSession.Tap("m_aSystemOptionBtn[" + (int)SystemOption.BgmSound + "]");
		Assert.Equal(bgm, SoundManager.instance.BgSoundOn);
		// Low mode is read first and restored with setLowModeOption afterwards, since the shared
		// session keeps it.
		bool low = Main.instance.isLowModeOption;
		GameSession.Tap("m_aSystemOptionBtn[" + (int)SystemOption.LowSpecMode + "]");
		Assert.Equal(low, Main.instance.isLowModeOption);	// applied only when the window closes
		GameSession.Tap("m_OutBtn");
		Assert.Equal(!low, Main.instance.isLowModeOption);
		Main.instance.setLowModeOption(low);

		// coupon
		GameSession.Tap("m_OptionBtn");
		GameSession.Tap("m_couponBtn");
		Assert.Equal(PopUpUI.CouponPop, GameSession.Popup);
		// The code is written straight into the input field rather than typed.
		Find<CouponPopControl>().m_InputText.text = "SPRING2026";
		GameSession.Tap("m_BtnOK");
		// The coupon reply shows a TimePop, and the request must carry the code in its CpNum
		// field.
		Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.TimePop, 60));
		Assert.Equal("SPRING2026", LastRequest("GetCooponReward").Fields["CpNum"]);
		GameSession.ToLobby();

		// nickname: 100 GoBell for a new name
		GameSession.Tap("m_UserInfoBtn");
		Assert.Equal(UI_InfoType.User_InfoWindow, GameSession.Screen);
		GameSession.Tap("m_ChangeNickNameBtn");
		Assert.Equal(UI_InfoType.ChangeNickName_Window, GameSession.Screen);
		Find<ChangeNickName_Window>().m_InputText.text = "Hero";
		GameSession.Tap("m_OKBtn");
		// Waits up to 60 frames for the reply to set the nickname. The new name must then show in
		// the ChgNkNm request, the top bar and the profile window, and GoBell must read 200 after
		// the cost.
		Assert.True(FrameLoop.RunUntil(() => UserMain.instance.playerNickName == "Hero", 60));
		Assert.Equal("Hero", LastRequest("ChgNkNm").Fields["NickName"]);
		Assert.Equal(200, UserMain.instance.playerPoint(MoneyType.GoBell));
		Assert.Equal("Hero", UIManager.instance.TopUiCont.m_UserName.text);
		Assert.Equal(UI_InfoType.User_InfoWindow, GameSession.Screen);
		Assert.Equal("Hero", Find<User_InfoWindow>().m_UserNickName.text);

		// frame: the owned frames come from the server, the list shows every frame of the table
		GameSession.Tap("m_ChangeBorder");
		// The frame window opens only after the GetTbnLst reply. Owned border 1 must then be in
		// the player's list, while the list holds one row per border table entry, owned or not.
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.ChangeFrame_Window, 60));
		Assert.NotNull(LastRequest("GetTbnLst"));
		Assert.Contains(1, UserMain.instance.get_haveThumbnailList((int)ThumbnailType.Border));
		Assert.Equal(TableDataManager.instance.Dic_BorderTable.Count, Find<ChangeFrame_Window>().m_ListTr.childCount);
		GameSession.ToLobby();
	}

	[Fact]
	public void TheProfilePicksAnotherOwnedHeroAsItsIconAndSendsItOnClosing()
	{
		GameSession.ToLobby();
		// The current hero and the count of SetUserInfo requests so far are kept: the hero to
		// restore it, the count to prove nothing is sent before the profile closes.
		int before = UserMain.instance.RepMonIdx;
		int sent = GameSession.Server.Requests.Count(q => q.Name == "SetUserInfo");
		GameSession.Tap("m_UserInfoBtn");
		GameSession.Tap("m_ChangeCharacter");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.ChangeCharacter_Window, 60));
		// Two extra frames let the list fill before its icons are counted.
		FrameLoop.Run(2);
		// every hero of the table; only those with a thumbnail (GetTbnLst row 0: 1, 3, 4, 6) can be picked
		ChangeCharacter_Window window = Find<ChangeCharacter_Window>();
		// The expected order is the unit table's order of normal-group heroes, so IndexOf maps a
		// table ID to its icon; hero 3 is the icon at the index where 3 stands in this list.
		var heroes = TableDataManager.instance.Dic_UnitTable.Values.Where(u => u.monGroupType == MonGroupType.Normal).Select(u => u.tableID).ToList();
		User_IconObj[] icons = window.m_ListTr.GetComponentsInChildren<User_IconObj>();
		Assert.Equal(heroes.Count, icons.Length);
		// Hero 2 has no thumbnail, so clicking it leaves RepMonIdx unchanged; hero 3 has one and
		// becomes the icon.
		icons[heroes.IndexOf(2)].m_UserIconCollider.SimulateClick();
		Assert.Equal(before, UserMain.instance.RepMonIdx);
		icons[heroes.IndexOf(3)].m_UserIconCollider.SimulateClick();
		Assert.Equal(3, UserMain.instance.RepMonIdx);

		window.m_OutBtn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.User_InfoWindow, GameSession.Screen);
		// The icon sprite is named by the unit's assetID divided by 10 with integer division, so
		// an assetID of 35 would give "3".
		string sprite = (TableDataManager.instance.get_UnitTable(3).assetID / 10).ToString();
		User_InfoWindow profile = Find<User_InfoWindow>();
		User_IconObj shown = profile.m_UserIconTr.GetComponentInChildren<User_IconObj>();
		// The profile icon may change a few frames later, so its sprite name is polled for up to
		// 30 frames before the top bar's icon is checked.
		Assert.True(FrameLoop.RunUntil(() => shown.m_UserIcon.CurrentSprite.name == sprite, 30), "the profile icon did not change");
		Assert.Equal(sprite, UIManager.instance.TopUiCont.m_UserIconTr.GetComponentInChildren<User_IconObj>().m_UserIcon.CurrentSprite.name);
		Assert.Equal(sent, GameSession.Server.Requests.Count(q => q.Name == "SetUserInfo"));	// sent only when the profile closes

		profile.m_OutBtn.SimulateClick();
		// Closing the profile sends SetUserInfo with RepMonIdx "3" and TbnTp "0"; the wait covers
		// the request being recorded.
		Assert.True(FrameLoop.RunUntil(() => LastRequest("SetUserInfo") != null && LastRequest("SetUserInfo").Fields["RepMonIdx"] == "3", 60), "the new hero was not sent");
		Assert.Equal("0", LastRequest("SetUserInfo").Fields["TbnTp"]);
		// The hero is set back and the top bar icon refreshed, because later tests share this
		// session.
		UserMain.instance.RepMonIdx = before;
		UIManager.instance.TopUiCont.userInfoUpdate(TopUIControl.UpdateUserInfo.Icon);
		GameSession.ToLobby();
	}

	[Fact]
	public void LogoutGoesBackToTheTitleAndTheGuestLogsInAgain()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_OptionBtn");
		GameSession.Tap("m_LogOutBtn");
		GameSession.Tap("btn_Yes");
		// The logout is confirmed with btn_Yes and has up to 300 frames to reach the title state.
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Title, 300));
		GameSession.Tap("m_GuestLogin");
		GameSession.Tap("btn_Yes");
		GameSession.Tap("m_GameStartButton");
		// Guest login also asks for a confirm; the game start then has 600 frames to reach the
		// menu state again.
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu, 600), "no way back to the lobby after a logout");
		GameSession.ToLobby();
	}

	[Fact]
	public void TheNotificationOptionSchedulesAndCancelsTheDailyNotifications()
	{
		GameSession.ToLobby();
		// The lobby has three local notifications with IDs 100, 101 and 102; they are sorted
		// because their order is not under test.
		Assert.Equal(new[] { 100, 101, 102 }, Android.AndroidNative.Notifications.Select(n => n.Id).OrderBy(i => i).ToArray());
		GameSession.Tap("m_OptionBtn");
		GameSession.Tap("m_opBtn");
		// Notification button 0 switches them off; the TimePop it shows is closed before leaving.
		GameSession.Tap("m_aNotificationBtn[0]");
		Assert.Equal(PopUpUI.TimePop, GameSession.Popup);
		PopUpManager.instance.releaseAllPopUp();
		// Leaving the options applies the change: the notifications are cancelled and SetUserInfo
		// carries PFlg "1".
		GameSession.Tap("m_OutBtn");
		Assert.Empty(Android.AndroidNative.Notifications);
		Assert.True(FrameLoop.RunUntil(() => LastRequest("SetUserInfo") != null && LastRequest("SetUserInfo").Fields["PFlg"] == "1", 60));

		GameSession.Tap("m_OptionBtn");
		GameSession.Tap("m_opBtn");
		// The same button switches them back on, and closing the options schedules all three
		// again.
		GameSession.Tap("m_aNotificationBtn[0]");
		PopUpManager.instance.releaseAllPopUp();
		GameSession.Tap("m_OutBtn");
		Assert.Equal(3, Android.AndroidNative.Notifications.Count);
		GameSession.ToLobby();
	}

	[Fact]
	public void TheDailyNotificationsGoToTheNextNoonEveningAndNight()
	{
		GameSession.ToLobby();
		// at 19:30: noon and 18:00 are tomorrow, 21:00 is today
		UserMain.instance.addLocalTimeNoti(new DateTime(2026, 3, 10, 19, 30, 0));
		int[] delays = Android.AndroidNative.Notifications.OrderBy(n => n.Id).Select(n => n.DelaySeconds).ToArray();
		Assert.Equal(new[] { 16 * 3600 + 1800, 22 * 3600 + 1800, 3600 + 1800 }, delays);
		// Each one repeats every 86400 seconds, one day.
		Assert.All(Android.AndroidNative.Notifications, n => Assert.Equal(86400, n.RepeatSeconds));
		// at noon sharp, noon is tomorrow
		UserMain.instance.addLocalTimeNoti(new DateTime(2026, 3, 10, 12, 0, 0));
		// A time equal to the target counts as passed, so from 12:00:00 noon is a full 24 hours
		// off rather than zero.
		Assert.Equal(24 * 3600, Android.AndroidNative.Notifications.Single(n => n.Id == 100).DelaySeconds);
		// Scheduling again from the real clock leaves the notifications set for the tests that
		// follow.
		UserMain.instance.addLocalTimeNoti(DateTime.Now);
	}

	[Fact]
	public void ATamperedValueShowsTheCheatPopupWhoseAnswerEndsTheSession()
	{
		GameSession.ToLobby();
		AntiCheatMain anti = Find<AntiCheatMain>();
		Assert.NotNull(anti);
		// The detector must already be running in the lobby for the tampering to be seen.
		Assert.True(CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsRunning);

		// a memory editor rewrites the hidden copy of an obscured value; the next read sees it
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt value = 1000;
		// The struct is boxed so that the reflection write lands in the box; SetValue on the
		// unboxed local would change only a copy.
		object boxed = value;
		System.Reflection.FieldInfo hidden = typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt).GetField("hiddenValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// XORing the hidden field with a mask changes the stored form directly, without going
		// through the type, as an outside memory write would.
		hidden.SetValue(boxed, (int)hidden.GetValue(boxed) ^ 0x7fff);
		// Converting the box back to int is the read that lets the check run; the flag and the
		// popup are asserted right after it.
		int read = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)boxed;
		Assert.True(anti.obscuredTypeCheatDetected);
		Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
		// The popup text must be PopUpText entry 41.
		Assert.Equal(TextData.PopUpText[41], PopUpManager.instance.getLastPopUp().GetComponent<EvdafenTextPopControl>().mainText.text);
		// Quitting must not have started yet, since it waits for the player's answer.
		Assert.False(FrameLoop.Quitting);
		// the answer quits the game; the session is shared, so the popup is closed unanswered here
		GameSession.ToLobby();
	}

	[Fact]
	public void TheGuideLinksToTheScreenItNamesAndTheHistoryScrollsItsText()
	{
		GameSession.ToLobby();
		// The guide is opened through addUIMenu rather than a button and given two frames to build
		// its list.
		UIManager.instance.addUIMenu(UI_InfoType.GameGuideUI);
		FrameLoop.Run(2);
		GameGuideUI guide = Find<GameGuideUI>();
		var checks = UserMain.instance.getGuideNavigationCheckList(DungeonType.Normal, 0);
		// The link list shows one row per true check, capped at four: six true checks give four
		// rows, two give two.
		Assert.Equal(Math.Min(4, checks.Count(c => c)), guide.m_NaviListTr.childCount);

		GameSession.ToLobby();
		GameSession.Tap("m_OptionBtn");
		GameSession.Tap("m_histroyBtn");
		Assert.Equal(UI_InfoType.HistoryUI, GameSession.Screen);
		HistoryUI history = Find<HistoryUI>();
		// Thirty frames let the history text scroll; its anchored y must then be above zero.
		FrameLoop.Run(30);
		Assert.True(history.m_Text.rectTransform.anchoredPosition.y > 0);
		// m_btn closes the history and returns to the options window.
		GameSession.Tap("m_btn");
		Assert.Equal(UI_InfoType.OptionSetting_Window, GameSession.Screen);
		GameSession.ToLobby();
	}

	[Fact]
	public void ALevelTutorialStartsOnTheLobbyTalksPointsAtItsButtonAndEnds()
	{
		GameSession.ToLobby();
		// The LV_35 check queues the tutorial but does not start it while the lobby is already
		// open.
		TutoManager.instance.TutoLvUpCheck("LV_35");
		Assert.False(TutoManager.instance.IsPlay);
		// the queued tutorial starts when the lobby has loaded again
		GameSession.Tap("m_DungeonBtn");
		// Going back from the dungeon map loads the lobby again, and the queued tutorial must
		// start within 60 frames.
		UIManager.instance.TouchBackUIBtn();
		Assert.True(FrameLoop.RunUntil(() => TutoManager.instance.IsPlay, 60));
		Assert.Equal(TutoKind.TALK_TUTO, TutoManager.instance.TutoNowData.kind);
		// The talk text is filled with the player's nickname.
		Assert.Contains(UserMain.instance.playerNickName, UITalkManager.instance.m_Text.text);
		GameSession.Tap("m_OptionBtn");
		Assert.Equal(UI_InfoType.Lobby_Menu, GameSession.Screen);	// menus wait for the tutorial

		// Touching the talk moves on to the arrow step, whose arrow must sit at the dungeon
		// button's x to three decimal places.
		GameSession.Tap("m_TouchBtn");
		Assert.Equal(TutoKind.ARROW_DELAY, TutoManager.instance.TutoNowData.kind);
		GameObject dungeonBtn = GameObject.Find("m_DungeonBtn");
		Assert.Equal(dungeonBtn.transform.position.x, TutoManager.instance.ArrowUi.transform.position.x, 3);
		// The arrow step ends by itself within 120 frames, and the talk box is hidden.
		Assert.True(FrameLoop.RunUntil(() => !TutoManager.instance.IsPlay, 120));
		Assert.False(UITalkManager.instance.gameObject.activeSelf);
		GameSession.ToLobby();
	}

	[Fact]
	public void TheResourceCheckFindsNothingToDownloadAndScreensLoadTheirMapsAndUnits()
	{
		GameSession.ToLobby();
		// A recorded GetReferenceDB request shows that startup went past the download check.
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "GetReferenceDB");	// the title went on past the download check
		string done = null;
		// The callback sets done; the check, with nothing to fetch, must call back within 10
		// frames.
		ResourceManager.instance.loadFileResource(n => done = "done");
		Assert.True(FrameLoop.RunUntil(() => done != null, 10));

		GameSession.Tap("m_DungeonBtn");
		// The dungeon map loads map 1 and its Map_1 object; back in the lobby, map 0 is current
		// and Map_1 is gone.
		Assert.True(FrameLoop.RunUntil(() => CastleManager.instance.isMapInfo() && CastleManager.instance.nowMapID == 1, 30));
		Assert.NotNull(GameObject.Find("Map_1"));
		UIManager.instance.TouchBackUIBtn();
		Assert.True(FrameLoop.RunUntil(() => CastleManager.instance.isMapInfo() && CastleManager.instance.nowMapID == 0, 30));
		Assert.Null(GameObject.Find("Map_1"));

		string loaded = null;
		// LoadUnit reports the loaded name through its callback; the prefab must then be found
		// under that name, and it is released afterwards.
		AssetManager.instance.LoadUnit("1", n => loaded = n);
		Assert.True(FrameLoop.RunUntil(() => loaded != null, 10));
		Assert.Equal("1", loaded);
		Assert.NotNull(AssetManager.instance.getAssetPrefab("1"));
		AssetManager.instance.ReleaseAsset("1");
		GameSession.ToLobby();
	}
}
