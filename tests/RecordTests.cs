/*
 * Runs a game to its end and checks the record screen, the review and share rewards, the level-up
 * bonus back in the lobby, and the guest path that sends nothing. RunToRecord is the shared step:
 * it lets the runner reach a distance, then ends the run and waits for the record screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RecordTests {

	static CharacterControl RunToRecord(Play play, float distance) {
		CharacterControl run = Play.Find<CharacterControl>();
		// Setting HP to 0.1 after the distance is reached lets the normal drain end the run, so
		// the record holds at least that distance.
		play.Until(() => run.transform.position.x > distance);
		run.curHP = 0.1f;
		play.Until(() => Play.Find<UIEvent_Record>() != null);
		play.Run("wait 0.1");
		return run;
	}

	[Fact]
	public void LoggedInRecordIsSentThenReviewShareAndCloseToLobbyWithLevelUp() {
		using(Play play = new Play()) {
			// Marking the tutorial as seen keeps its popup out of the run.
			PlayerPrefs.SetInt("tutorial", 1);
			play.Login();
			play.Run("click closeButton", "click runButton");
			CharacterControl run = RunToRecord(play, 1000);
			AccountInfo account = CharacterManager.GetAccountInfo();
			UIEvent_Record record = Play.Find<UIEvent_Record>();
			Assert.Equal(string.Format("{0:#,##0}", account.exp), record.expLabel[0].text);
			// The test expects exp to equal the run's distance record plus the gold picked up.
			Assert.Equal(account.exp, account.record + run.saveMoney);
			Assert.Equal(100, account.levelUpReward);
			Assert.StartsWith("downloaded", record.texture[0].mainTexture.name);
			Assert.NotNull(Play.Find<UIEvent_Review>());
			play.Run("click gotoReview", "wait 0.1");
			Assert.Contains("OpenURL: " + account.androidURL, play.Output);
			Assert.True(CharacterManager.GetAccountInfo().writeReview);
			// The review reward takes rubies from 100 to 110.
			Assert.Equal(110, CharacterManager.GetAccountInfo().money);
			play.Run("click closeButton", "click shareButton", "wait 0.5");
			Assert.NotNull(Play.Find<UIEvent_FacebookBonus>());
			Assert.True(CharacterManager.GetAccountInfo().givedTodayScreenshot);
			Assert.False(record.shareButton.gameObject.activeSelf);
			play.Run("click closeButton");
			Assert.Null(Play.Find<UIEvent_FacebookBonus>());
			// Coin is read after sharing so the check below isolates the level-up bonus of 100.
			long coin = CharacterManager.GetAccountInfo().coin;
			play.Run("click closeButton", "wait 4");
			Assert.NotNull(Play.Find<UIEvent_Lobby>());
			Assert.Equal("X 100", Play.Find<UIEvent_LevelUpBonus>().label[0].text);
			Assert.Equal(string.Format("{0:#,##0}", coin + 100), Play.Text("coinLabel"));
			play.Run("click close");
			Assert.Null(Play.Find<UIEvent_LevelUpBonus>());
			play.Run("click runButton");
			// A second run on the same day must hide the share button because today's screenshot
			// bonus has already been given.
			RunToRecord(play, 10);
			Assert.False(Play.Find<UIEvent_Record>().shareButton.gameObject.activeSelf);
		}
	}

	[Fact]
	public void GuestRecordSendsNothingAndClosesToLogin() {
		using(Play play = new Play()) {
			play.GuestRun();
			RunToRecord(play, 10);
			Assert.Null(Play.Find<UIEvent_Review>());
			play.Run("click closeButton", "wait 0.5");
			// A guest run must send no recordResult and return to the login screen instead of the
			// lobby.
			Assert.Equal(0, play.Count("recordResult"));
			Assert.NotNull(Play.Find<UIEvent_Login>());
			Assert.Null(Play.Find<UIEvent_Record>());
		}
	}
}
