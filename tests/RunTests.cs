/*
 * Exercises the running game on a guest account: per-character stats, HUD countdown and tutorial,
 * HP drain and jumps, item pickups, obstacle hits, super mode, pause, timed removal of objects and
 * the end of a run. Most tests take the CharacterControl from GuestRun and advance time with Run
 * or Until, so positions such as x > 57 or x > 155 depend on where the course places its obstacles
 * and items.
 */
using UnityEngine;
using Xunit;

public class RunTests {

	[Fact]
	public void EachCharacterGetsTableStatsAndBonusWithHudCountdownAndTutorialOnce() {
		using(Play play = new Play()) {
			CharacterControl run = play.GuestRun(tutorialSeen: false);
			play.Run("wait 0.1");
			// After a tenth of a second the drain has already taken the HP label from 100 to 99.
			Assert.Equal("99 / 100", Play.Text("hpLabel[0]"));
			Assert.Equal("0 Gold", Play.Text("goldLabel[0]"));
			play.Run("wait 4.5");
			Assert.NotNull(Play.Find<UIEvent_Tutorial>());
			// The countdown plays its count sound twice and then the go sound once.
			Assert.Equal(2, play.Count("sound: sfx_count"));
			Assert.Equal(1, play.Count("sound: sfx_go"));
			// Each array is indexed by character, and index 0 is the character GuestRun has
			// already started, so the loop checks only 1 to 3; for example character 3 gets 115
			// max HP and a 0.5 damage reduction.
			float[] hp = { 100, 130, 120, 115 }, magnet = { 5, 5, 6, 5 }, shield = { 0, 0, 0, 0.5f };
			for(int i = 1; i < 4; i++) {
				// Each character gets six seconds of play before the next one is started.
				play.Run("wait 6");
				GameManager.CloseGame();
				GameManager.StartGame(i);
				run = Play.Find<CharacterControl>();
				Assert.Equal(hp[i], run.maxHP);
				Assert.Equal(magnet[i], run.magnetTime, 3);
				Assert.Equal(shield[i], run.damageDecraseRatio, 3);
				Assert.Equal(40, run.movementBehavior.limitMaxSpeed);
			}
			// The tutorial shown in the first run must not come back for the later characters.
			play.Run("wait 5");
			Assert.Null(Play.Find<UIEvent_Tutorial>());
		}
	}

	[Fact]
	public void HpDrainsAndTapJumpsThenDoubleJumpsOnce() {
		using(Play play = new Play()) {
			CharacterControl run = play.GuestRun();
			play.Run("wait 2");
			// Two seconds of drain from full HP should land between 97.2 and 97.6.
			Assert.InRange(run.curHP, 97.2f, 97.6f);
			// Waiting until y reaches the ground level puts the runner on the floor, so the first
			// tap is a jump from the ground.
			play.Until(() => run.transform.position.y <= -5.99f);
			play.Run("tap", "wait 0.1");
			Assert.True(run.transform.position.y > -5f);
			play.Run("tap", "wait 0.05");
			float second = run.rigidbody2D.velocity.y;
			// The second tap is a double jump with upward speed above 35; a third tap must not add
			// speed, so only one extra jump is allowed.
			Assert.True(second > 35f);
			play.Run("tap", "wait 0.05");
			Assert.True(run.rigidbody2D.velocity.y < second);
		}
	}

	[Fact]
	public void ItemsHealPayPowerUpAndMagnetize() {
		using(Play play = new Play()) {
			CharacterControl run = play.GuestRun();
			play.Until(() => run.transform.position.x > 85);
			// HP is lowered to 50 so the heal items ahead can raise it without reaching the cap:
			// about 59 after the first and about 70 after the second.
			run.curHP = 50;
			play.Until(() => run.transform.position.x > 95);
			Assert.InRange(run.curHP, 58.5f, 60f);
			play.Until(() => run.transform.position.x > 105);
			Assert.InRange(run.curHP, 69.5f, 72f);
			play.Until(() => run.transform.position.x > 155);
			Assert.Equal(90, run.saveMoney);
			play.Run("wait 0.1");
			Assert.Equal("90 Gold", Play.Text("goldLabel[0]"));
			play.Until(() => run.isMagneticMode);
			// While the magnet is on, the gold total should reach 160 before x = 300.
			play.Until(() => run.saveMoney == 160 && run.transform.position.x < 300);
			play.Until(() => run.isPowerUpMode);
			play.Run("wait 1");
			Assert.Equal(3f, run.transform.localScale.x, 1);
			float hp = run.curHP;
			play.Until(() => run.transform.position.x > 425);
			Assert.False(run.isBlinkMode);
			// In power-up mode the runner grows to three times its scale and passes obstacles
			// without blinking or losing more than 5 HP.
			Assert.True(run.curHP > hp - 5);
			play.Until(() => !run.isPowerUpMode);
			Assert.True(run.isBlinkMode);
		}
	}

	[Fact]
	public void ObstacleHitsOnceWithShieldBlinkSlowdownShakeAndWarning() {
		using(Play play = new Play()) {
			CharacterControl run = play.GuestRun();
			// With a 0.3 reduction the hit costs between 14 and 14.3 HP, and the range leaves room
			// for the drain during the wait.
			run.damageDecraseRatio = 0.3f;
			play.Until(() => run.transform.position.x > 57);
			float hp = run.curHP;
			play.Until(() => run.isBlinkMode);
			Assert.InRange(hp - run.curHP, 14f, 14.3f);
			Assert.Equal(10f, run.movementBehavior.maxSpeed, 1);
			Assert.NotNull(GameObject.FindWithTag("Warning").GetComponent<TweenAlpha>());
			Assert.Contains("sound: sfx_crash", play.Output);
			// The blink is still on at 1.9 s and off by 2.2 s, and the warning tween is removed
			// when it ends.
			play.Run("wait 1.9");
			Assert.True(run.isBlinkMode);
			play.Run("wait 0.3");
			Assert.False(run.isBlinkMode);
			Assert.Null(GameObject.FindWithTag("Warning").GetComponent<TweenAlpha>());
		}
	}

	[Fact]
	public void SuperModeMagnetizesSpeedsUpAndKicksObstacles() {
		using(Play play = new Play()) {
			CharacterControl run = play.GuestRun();
			play.Run("wait 1");
			// Super mode turns the magnet on and raises max speed to 60; switching it off restores
			// limitMaxSpeed.
			run.movementBehavior.ChangeSuperMode(true);
			Assert.True(run.isMagneticMode);
			Assert.Equal(60, run.movementBehavior.maxSpeed);
			play.Until(() => run.transform.position.x > 705);
			Assert.False(run.isBlinkMode);
			// Obstacles reached in super mode must play the kick sound and never the crash sound.
			Assert.DoesNotContain("sound: sfx_crash", play.Output);
			Assert.Contains("sound: sfx_kick", play.Output);
			run.movementBehavior.ChangeSuperMode(false);
			Assert.Equal(run.movementBehavior.limitMaxSpeed, run.movementBehavior.maxSpeed);
			Assert.False(run.isSuperMode);
		}
	}

	[Fact]
	public void PauseAndBackgroundStopTheRunUntilResume() {
		using(Play play = new Play()) {
			CharacterControl run = play.GuestRun();
			play.Run("wait 1", "click pauseButton", "wait 0.1");
			Vector3 position = run.transform.position;
			float hp = run.curHP;
			play.Run("wait 2");
			// While paused the position and HP must not change at all.
			Assert.Equal(position.x, run.transform.position.x);
			Assert.Equal(hp, run.curHP);
			play.Run("click resumeButton", "wait 1");
			Assert.Null(Play.Find<UIEvent_PopupPause>());
			Assert.True(run.transform.position.x > position.x);
			// Sending the app to the background must open the pause popup and stop time.
			play.Run("background");
			Assert.NotNull(Play.Find<UIEvent_PopupPause>());
			Assert.Equal(0, Time.timeScale);
		}
	}

	[Fact]
	public void TimedObjectIsRemovedWholeAfterItsDelay() {
		using(Play play = new Play()) {
			GameObject effect = new GameObject("effect");
			effect.AddComponent<Destroy>()._destroyTime = 0.5f;
			play.Run("wait 0.4");
			// Unity's overloaded == reports a destroyed object as null, which is how the test sees
			// the removal between 0.4 and 0.6 s.
			Assert.False(effect == null);
			play.Run("wait 0.2");
			Assert.True(effect == null);
		}
	}

	[Fact]
	public void HpAtZeroStopsTheRunAndShowsTheRecord() {
		using(Play play = new Play()) {
			CharacterControl run = play.GuestRun();
			play.Run("wait 3");
			run.curHP = 0.1f;
			play.Run("wait 2.5");
			// The record screen appears between 2.5 and 3.5 s after HP runs out; the distance and
			// gold read at 2.5 s must match its labels, so the run has stopped by then.
			Assert.Null(Play.Find<UIEvent_Record>());
			int distance = (int)run.transform.position.x, gold = run.saveMoney;
			play.Run("wait 1");
			Assert.NotNull(Play.Find<UIEvent_Record>());
			Assert.Equal(string.Format("{0:#,##0}m", distance), Play.Text("distanceLabel"));
			Assert.Equal(gold.ToString(), Play.Text("getCoinLabel[0]"));
		}
	}
}
