/*
 * Drives the shared game session through the title: a fresh session reaching the lobby, a language
 * change that restarts the game, and a first guest login that registers a typed nickname. Each
 * test starts from GameSession.ToLobby(); the language test switches back to English in its
 * finally, and the login test clears the canned replies so later tests get the default ones again.
 */
using UnityEngine;
using Xunit;

public class TitleAndLobbyTests
{
	[Fact]
	public void TheTitleTakesANewPlayerToTheLobbyWithTheServersValues()
	{
		GameSession.ToLobby();
		Assert.Equal(1001, UserMain.instance.UserID);
		Assert.Equal(TITLESTATE.End, TitleManager.instance.state);
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "GetReferenceDB");
		Assert.Equal(50000, UserMain.instance.playerPoint(MoneyType.Gold));
	}

	[Fact]
	public void AChosenLanguageIsSavedAndTheGameRestartsInIt()
	{
		GameSession.ToLobby();
		try
		{
			// Korean asks once for the agreement to the terms, on the title after the restart.
			ChangeLanguage(SupportLanguage.ko, "m_agree[0]", "m_agree[1]", "m_AgreeBtn");
			Assert.Equal(SupportLanguage.ko, Main.instance.supportLanguage);
			// The chosen language is stored as the enum's int under JsonKey.LggCd.
			Assert.Equal((int)SupportLanguage.ko, PlayerPrefs.GetInt(JsonKey.LggCd));
			Assert.Equal(1, PlayerPrefs.GetInt("GA"));
		}
		finally
		{
			ChangeLanguage(SupportLanguage.en);
		}
		Assert.Equal(SupportLanguage.en, Main.instance.supportLanguage);
	}

	static void ChangeLanguage(SupportLanguage language, params string[] titleTaps)
	{
		GameSession.Tap("m_OptionBtn");
		GameSession.Tap("m_languageBtn");
		// The language button is picked by the enum's int value, so the button order must follow
		// SupportLanguage.
		GameSession.Tap("m_LanguageBtns[" + (int)language + "]");
		GameSession.Tap("m_BtnYes");
		GameSession.Tap("btn_OK");
		foreach (string name in titleTaps)
			GameSession.Tap(name);
		GameSession.Tap("m_GameStartButton", 600);
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu, 600), "no lobby after the restart");
	}

	[Fact]
	public void AFirstLoginRegistersTheTypedNicknameThenLogsIn()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_OptionBtn");
		GameSession.Tap("m_LogOutBtn");
		GameSession.Tap("btn_Yes");
		// This canned login reply is what brings up the nickname popup awaited below.
		GameSession.Server.SetReply("SetMemberLogin", "{\"Data\":{\"ResultCode\":105}}");
		try
		{
			GameSession.Tap("m_GuestLogin");
			GameSession.Tap("btn_Yes");
			GameSession.Tap("m_GameStartButton");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.MemberJoinPop, 600), "no nickname popup");
			PopUpManager.instance.getLastPopUp().GetComponent<RealRaidInvitePopUp>().m_InputText.text = "Hero";
			// Cleared before OK, so the join and the login after it no longer get the 105 reply.
			GameSession.Server.ClearReplies();
			GameSession.Tap("m_OkBtn");
		}
		finally
		{
			GameSession.Server.ClearReplies();
		}
		// FindLast takes the newest SetMemberJoin, since the shared request log keeps earlier
		// tests' requests.
		Assert.Equal("Hero", GameSession.Server.Requests.FindLast(r => r.Name == "SetMemberJoin").Fields["NickName"]);
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu, 900), "no lobby after the registration");
	}
}
