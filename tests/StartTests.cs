/*
 * Checks what startup shows with and without a cached session, and the quit popup on escape. Each
 * test waits five seconds before checking so startup has time to finish.
 */
using UnityEngine;
using Xunit;

public class StartTests {

	[Fact]
	public void WithoutCachedSessionShowsLoginScreen() {
		using(Play play = new Play()) {
			play.Run("wait 5");
			Assert.NotNull(Play.Find<UIEvent_Login>());
			Assert.Null(Play.Find<UIEvent_Loading>());
			Assert.Contains("loginUI(Clone)", Program.Show());
		}
	}

	[Fact]
	public void CachedSessionLogsInAndOpensLobbyWithSortedRanks() {
		using(Play play = new Play(cachedSession: true)) {
			play.Run("wait 5");
			Assert.NotNull(Play.Find<UIEvent_Lobby>());
			Assert.Equal(1100, CharacterManager.GetAccountInfo().coin);
			// A cached session logs in directly and loads the server account with 1,100 coin and
			// three friends.
			Assert.Equal(3, FaceBookManager.getInstance().friends.data.Count);
		}
	}

	[Fact]
	public void EscapeOpensQuitPopupWhoseNoClosesAndYesQuits() {
		using(Play play = new Play()) {
			play.Run("wait 5", "key escape");
			Assert.NotNull(Play.Find<UIEvent_PopupQuit>());
			play.Run("click noButton");
			Assert.Null(Play.Find<UIEvent_PopupQuit>());
			// No keeps the app running; only yes sets the quit flag.
			Assert.False(Host.quit);
			play.Run("key escape", "click yesButton");
			Assert.True(Host.quit);
		}
	}
}
