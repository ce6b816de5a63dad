/*
 * Handles the runner's trigger contacts with objects on the Collision layer. In super or power-up
 * mode an obstacle is knocked away with a hit effect; otherwise, unless CharacterControl is
 * blinking, it deals damage, starts a blink period, flashes the warning panel and spawns a crash
 * effect. While blinking, only the crash animation plays.
 */
using UnityEngine;
using System.Collections;


public class CollideBehavior : MonoBehaviour {

	private CharacterControl control;

	private UIPanel panel;

	private Transform fxRoot;

	public Animator anim;

	void Start () {

		this.control = GetComponent<CharacterControl>();

		this.panel = GameObject.FindGameObjectWithTag("Warning").GetComponent<UIPanel>();

		this.fxRoot = GameObject.FindGameObjectWithTag("Fx").transform;

	}

	void OnTriggerEnter2D(Collider2D col) {

		if(col.gameObject.layer == LayerMask.NameToLayer("Collision")) {

			Obstacle obstalce = col.gameObject.GetComponent<Obstacle>();

			if(this.control.isSuperMode || this.control.isPowerUpMode) {


				if(obstalce == null) return;


				SoundManager.PlaySound(SFX.KICK);
				obstalce.DisapearObstalce();
				RunHitEffect();

				return;

			}

			// A collider without an Obstacle deals no damage; while blinking it still plays the
			// crash animation.
			if(!this.control.isBlinkMode && obstalce != null) {

				SoundManager.PlaySound(SFX.CRASH);

				obstalce.DisableObstalce();

				anim.SetBool("Crash", true);
				anim.SetBool("Jump", false);
				Invoke("InvokeCrash", 0.5f);

				control.CollideToObstalce(obstalce.damage);

				control.ChangeBlinkMode();
				RunWarningEffect();
				RunCrashEffect();

			} else if (control.isBlinkMode) {

				anim.SetBool("Crash", true);
				anim.SetBool("Jump", false);
				Invoke("InvokeCrash", 0.5f);

			}

		}

	}

	void InvokeCrash() {

		anim.SetBool("Crash", false);

	}
 


	/// <summary>
	/// The TweenAlpha component doubles as a guard, so no second flash starts while one exists;
	/// ResetWarningAlpha removes it after 8 × 0.25 = 2 seconds, as does CharacterControl's
	/// WarningPannelState.
	/// </summary>
	void RunWarningEffect() {

		if(this.panel.gameObject.GetComponent<TweenAlpha>() != null) return;

		TweenAlpha newAlpha = this.panel.gameObject.AddComponent<TweenAlpha>();
		newAlpha.from = 0;
		newAlpha.to = 1;
		newAlpha.duration = 0.25f;
		newAlpha.style = UITweener.Style.PingPong;

		StartCoroutine(ResetWarningAlpha(this.panel, newAlpha));

	}

	IEnumerator ResetWarningAlpha(UIPanel panel, TweenAlpha alpha) {

		yield return new WaitForSeconds(alpha.duration * 8);

		panel.alpha = 0;
		Destroy(alpha);
	}

	bool isRunningHitEffect;

	/// <summary>
	/// Spawned 2 units ahead and 4 up, the crash effect lives 1 second.
	/// </summary>
	void RunCrashEffect() {

		Vector3 targetPosition = new Vector3(transform.position.x + 2.0f, transform.position.y + 4.0f, -5);
	
		FXManager.CreateFX(FX.CRASH, targetPosition, 1, this.fxRoot);
	}

	void RunHitEffect() {

		Vector3 targetPosition = new Vector3(transform.position.x + 15.0f, transform.position.y + 4.0f, -5);

		FXManager.CreateFX(FX.HIT, targetPosition, 0.5f, this.fxRoot);
	}

	/// <summary>
	/// isRunningHitEffect limits this coroutine to one hit effect per 0.5 seconds.
	/// </summary>
	IEnumerator RunHitEffectCoroutine() {

		if(!isRunningHitEffect) {

			isRunningHitEffect = true;

			Vector3 targetPosition = new Vector3(transform.position.x + 15.0f, transform.position.y + 4.0f, -5);

			FXManager.CreateFX(FX.HIT, targetPosition, 0.5f, this.fxRoot);

			yield return new WaitForSeconds(0.5f);

			isRunningHitEffect = false;

		}
	}

}
