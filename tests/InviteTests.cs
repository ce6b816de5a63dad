/*
 * Drives the friend-invite screen from the lobby and checks its counter, friend rows, reward
 * progress and bonus popup as invites are sent. The single test shares one Play session, so each
 * step sees the state left by the step before it, and the order of clicks matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InviteTests {

	[Fact]
	public void InvitesRemoveRowsCountUpAndTheTenthShowsTheBonus() {
		using(Play play = new Play()) {
			play.Login();
			// The first closeButton dismisses the daily bonus that opens on login; the one-second
			// wait lets the friend list fill before it is counted.
			play.Run("click closeButton", "click inviteButton", "wait 1");
			UIEvent_Invite invite = Play.Find<UIEvent_Invite>();
			Assert.Equal("invite friend : 0 / 40", invite.inviteFriendCount[0].text);
			Assert.Equal(12, Host.Objects.Count(g => g.GetComponent<UIEvent_FriendItem>() != null));
			Assert.Equal(1f, invite.commonProperty.rankingBoard.GetComponent<UIPanel>().alpha, 1);
			Assert.False(Play.ModelShown());
			// Ten invites remove ten of the twelve rows, which leaves 2, and move the counter to
			// 10 of 40, so the slider reads 10 / 40 = 0.25.
			for(int i = 0; i < 10; i++) play.Run("click inviteButton", "wait 0.1");
			Assert.Contains("app request to 2003: ", play.Output);
			Assert.Equal(10, CharacterManager.GetAccountInfo().inviteFreinds.Count);
			Assert.Contains("Owen", CharacterManager.GetAccountInfo().inviteFreinds);
			Assert.Equal("invite friend : 10 / 40", invite.inviteFriendCount[0].text);
			Assert.Equal(0.25f, invite.uiSlider.value);
			// Only the first reward mark is lit at ten invites.
			Assert.True(invite.checkMissionGameObject[0].activeSelf);
			Assert.False(invite.checkMissionGameObject[1].activeSelf);
			Assert.Equal(2, Host.Objects.Count(g => g.GetComponent<UIEvent_FriendItem>() != null));
			UIEvent_InviteBonus bonus = Play.Find<UIEvent_InviteBonus>();
			Assert.True(bonus.step[0].activeSelf);
			Assert.False(bonus.step[1].activeSelf);
			play.Run("click closeButton");
			Assert.Null(Play.Find<UIEvent_InviteBonus>());
			// Reopening the screen rebuilds the list from the account, and it still lacks the
			// invited friends.
			play.Run("click closeButton", "click inviteButton", "wait 1");
			Assert.Equal(new[] { "Dan", "Eve" }, Host.Objects.Select(g => g.GetComponent<UIEvent_FriendItem>()).Where(f => f != null).Select(f => f.name));
			play.Run("click closeButton", "wait 0.1");
			Assert.True(Play.ModelShown());
		}
	}
}
