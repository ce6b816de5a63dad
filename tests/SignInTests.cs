/*
 * Checks the ways into the game: a Facebook login, the guest popup, a cached session with friend
 * ranks from the server, and login retries when the server is down. Each test starts its own Play
 * session, with options choosing a cached session or a server that does not answer.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class SignInTests {

	[Fact]
	public void FacebookButtonOpensLobbyWithTheAccountTheServerMade() {
		using(Play play = new Play()) {
			play.Login();
			Assert.Null(Play.Find<UIEvent_Login>());
			Assert.NotNull(Play.Find<UIEvent_Lobby>());
			// The server-made account starts with 100 rubies and 1,100 coin.
			Assert.Equal("100", Play.Text("moneyLabel"));
			Assert.Equal("1,100", Play.Text("coinLabel"));
			Assert.False(UIEvent_Login.guestLogin);
		}
	}

	[Fact]
	public void GuestPopupNoClosesAndYesStartsRun() {
		using(Play play = new Play()) {
			play.Run("wait 5", "click guestButton");
			Assert.NotNull(Play.Find<UIEvent_PopupGuest>());
			play.Run("click noButton");
			Assert.Null(Play.Find<UIEvent_PopupGuest>());
			Assert.Null(Play.Find<CharacterControl>());
			// Only yes on the guest popup starts a run and marks the login as a guest one.
			play.Run("click guestButton", "click yesButton");
			Assert.NotNull(Play.Find<CharacterControl>());
			Assert.True(UIEvent_Login.guestLogin);
			Assert.Null(Play.Find<UIEvent_Login>());
		}
	}

	[Fact]
	public void CachedSessionSetsFriendRanksFromTheServerAndSortsThem() {
		using(Play play = new Play(cachedSession: true)) {
			Hashtable headers = new Hashtable { { "Content-type", "application/json" } };
			// The two posts give the friend 1002 a 500 m record with character 2 on the server
			// before the session loads its friends.
			string url = System.Environment.GetEnvironmentVariable("SERVER_URL") + "_ah/spi/endpoint.";
			new WWW(url + "loginRequest", System.Text.Encoding.UTF8.GetBytes("{\"faceBookId\":\"1002\",\"ids\":\"\"}"), headers);
			new WWW(url + "recordResult", System.Text.Encoding.UTF8.GetBytes("{\"faceBookId\":\"1002\",\"exp\":\"10\",\"record\":\"500\",\"coin\":\"1\",\"charecter\":\"2\"}"), headers);
			play.Run("wait 5");
			Assert.NotNull(Play.Find<UIEvent_Lobby>());
			FaceBookUser first = FaceBookManager.getInstance().friends.data[0];
			Assert.Equal("Ben", first.name);
			Assert.Equal(500, first.record);
			Assert.Equal(2, first.recordCharecter);
			UIEvent_RankItem row = System.Linq.Enumerable.First(Host.Objects, g => g.name == "rankItem(Clone)").GetComponent<UIEvent_RankItem>();
			// The rank row joins position, name and distance with a metre suffix.
			Assert.Equal("1 Ben 500m", row.rankLabel.text + " " + row.nameLabel[0].text + " " + row.distance.text);
		}
	}

	[Fact]
	public void ServerDownRetriesFiveTimesThenShowsConnectPopup() {
		using(Play play = new Play(serverUp: false)) {
			play.Login();
			play.Run("wait 14");
			Assert.Null(Play.Find<UIEvent_PopupConnect>());
			play.Run("wait 2");
			// Six loginRequest calls are one attempt plus five retries, and the connect popup
			// shows only once they are used up, between 14 and 16 seconds.
			Assert.Equal(6, play.Count("AccountInfoEndpoint.loginRequest"));
			Assert.NotNull(Play.Find<UIEvent_PopupConnect>());
			play.Run("click closeButton");
			Assert.Null(Play.Find<UIEvent_PopupConnect>());
		}
	}
}
