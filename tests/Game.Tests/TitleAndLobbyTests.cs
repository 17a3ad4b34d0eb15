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
}
