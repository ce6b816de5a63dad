/*
 * Covers the lobby after a Facebook login: account labels, rank rows, the daily bonus, stat
 * upgrades, buying a locked character, model animation and the settings popup. Each test starts
 * its own Play session and calls Login first, so every test begins from the same server-made
 * account.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests {

	[Fact]
	public void LobbyShowsAccountRankRowsAndDailyBonusThatCloses() {
		using(Play play = new Play()) {
			play.Login();
			Assert.Equal("Lv.1", Play.Text("levelLabel"));
			Assert.Equal(3, Host.Objects.Count(g => g.name == "rankItem(Clone)"));
			Assert.Equal("Cara", Play.Find<UIEvent_RankItem>().nameLabel[0].text);
			Assert.NotNull(Play.Find<UIEvent_DailyBonus>());
			// Billing setup is expected to run as part of entering the lobby.
			Assert.Contains("billing: InitInApp", play.Output);
			play.Run("click closeButton");
			Assert.Null(Play.Find<UIEvent_DailyBonus>());
		}
	}

	[Fact]
	public void UpgradeAsksThenBuysTheStatAndIsNotSentWithoutCoin() {
		using(Play play = new Play()) {
			play.Login();
			// Choosing no on the confirm popup must send no buyItem request.
			play.Run("click upgradeButton[2]", "click noButton");
			Assert.Equal(0, play.Count("buyItem"));
			// The upgrade takes the coin from 1,100 to 1,000, so it costs 100, and the shield stat
			// rises from 1 to 2.
			play.Run("click upgradeButton[2]", "click yesButton", "wait 0.1");
			Assert.Equal(2, CharacterManager.GetCharacterAttribute(0).shield);
			Assert.Equal("1,000", Play.Text("coinLabel"));
			Assert.Equal("Lv.2", Play.Text("statLabel[2]"));
			Assert.Contains("sound: sfx_upgrade", play.Output);
			// With 150 coin left the next upgrade must not be sent, so the request count stays at
			// the one from the earlier purchase.
			CharacterManager.GetAccountInfo().coin = 150;
			play.Run("click upgradeButton[2]", "click yesButton");
			Assert.Equal(1, play.Count("AccountInfoEndpoint.buyItem"));
		}
	}

	[Fact]
	public void LockedCharacterIsBoughtWithRubiesThenSelected() {
		using(Play play = new Play()) {
			play.Login();
			play.Run("click characterButton[1]");
			Assert.NotNull(Play.Find<UIEvent_PopupBuy>());
			// The purchase takes the rubies from 100 to 0 and also selects the new character,
			// showing its model in place of the first.
			play.Run("click yesButton", "wait 0.1");
			Assert.False(CharacterManager.GetCharacterAttribute(1).locked);
			Assert.Equal(0, CharacterManager.GetAccountInfo().money);
			Assert.True(Play.Named("characterModel[1]").activeSelf);
			Assert.False(Play.Named("characterModel[0]").activeSelf);
		}
	}

	[Fact]
	public void SelectedModelPlaysLobbyAnimationClips() {
		using(Play play = new Play()) {
			play.Login();
			// Three seconds is long enough for the model to play at least two clips, and each clip
			// name must end with a space and the model's name.
			play.Run("wait 3");
			Animation model = Play.Model().GetComponent<Animation>();
			Assert.True(model.played.Count >= 2);
			Assert.All(model.played, clip => Assert.EndsWith(" " + model.name, clip));
		}
	}

	[Fact]
	public void SettingsSwitchesAreKeptAndLogoutLeadsToLogin() {
		using(Play play = new Play()) {
			play.Login();
			play.Run("click settingButton", "wait 0.1");
			Assert.False(Play.ModelShown());
			GameObject soundMute = Play.Find<UIEvent_PopupSetting>().muteSpriteForSound.gameObject;
			// The mute sprite's starting state is stored so the test holds whichever way the saved
			// setting began.
			bool shown = soundMute.activeSelf;
			play.Run("click soundButton");
			int sounds = play.Count("sound: ");
			// The fx switch plays no sound, so the sound count must not grow when it is pressed.
			play.Run("click fxButton");
			Assert.Equal(sounds, play.Count("sound: "));
			Assert.Equal(1, PlayerPrefs.GetInt("sound"));
			Assert.Equal(1, PlayerPrefs.GetInt("Fx"));
			Assert.False(FXManager.GetState());
			Assert.NotEqual(shown, soundMute.activeSelf);
			play.Run("click closeButton", "wait 0.1");
			Assert.True(Play.ModelShown());
			// Logging out must clear the Facebook session and leave exactly one login screen.
			play.Run("click settingButton", "click logoutButton", "wait 0.1");
			Assert.False(FB.IsLoggedIn);
			Assert.Single(Host.Objects, g => g.GetComponent<UIEvent_Login>() != null);
			Assert.Null(Play.Find<UIEvent_Lobby>());
		}
	}
}
