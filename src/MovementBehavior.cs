/*
 * Moves the runner forward, handles single and double jumps, zooms the cameras with height, and
 * applies the speed and scale changes of super and power-up modes. Update reads ground contact and
 * taps and sets the jump and doubleJump flags; FixedUpdate consumes them and applies forces in the
 * physics step. maxSpeed is the live cap: CalculateSpeed ramps it toward limitMaxSpeed,
 * SlowMovement drops it to limitMinSpeed after a crash, and the modes set it to 60.
 */
using UnityEngine;
using System.Collections;

public class MovementBehavior : MonoBehaviour {

	public float moveForce = 365f;			// Amount of force added to move the player forward.
	public float maxSpeed = 5f;				// The fastest the player can travel in the x axis.
	public float jumpForce = 700f;			// Amount of force added when the player jumps.

	/// <summary>
	/// Ceiling for the ramp in CalculateSpeed; CharacterControl adds the speed upgrade to it.
	/// </summary>
	public float limitMaxSpeed = 40;
	public float limitMinSpeed = 10;

	private bool isPossibleDoubleJump = true;

	public float speedWeight = 3.0f;

	private CharacterControl control;

	private Camera mainCamera;

	private Transform fxRoot;

	public Transform groundCheck;			// A position marking where to check if the player is grounded.
	public Animator anim;

	private bool grounded = false;			// Whether or not the player is grounded.
	private bool jump = false;				// Condition for whether the player should jump.
	private bool doubleJump = false;

	private float recentHeight;

	/// <summary>
	/// Set by Failure; FixedUpdate does nothing while it is true.
	/// </summary>
	private bool stop;

	/// <summary>
	/// The grounded value from the previous physics step, used to detect the first step of a
	/// landing.
	/// </summary>
	private bool checkGround;

	void Start() {

		this.control = GetComponent<CharacterControl>();

		mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

		fxRoot = GameObject.FindGameObjectWithTag("Fx").transform;

		StartCoroutine(this.RunPuffEffect());

		
	}

	public void StartGame() {

		anim.SetBool("StartSignal", true);

	}

	public void Failure() {

		anim.SetBool("Failure", true);

		StartCoroutine(this.CharacterStop());
		stop = true;

	}

	/// <summary>
	/// Multiplies the speed by 0.9 every 0.1 seconds, with vertical velocity forced to 0, until it
	/// is 0.2 or less; from 40 that takes 51 steps, about 5 seconds.
	/// </summary>
	IEnumerator CharacterStop() {

		float time = 0;

		while(this.maxSpeed > 0.2f) {

			time += Time.deltaTime;

			this.maxSpeed = this.maxSpeed * 0.9f;
			this.rigidbody2D.velocity = new Vector2(maxSpeed, 0);

			yield return new WaitForSeconds(0.1f);

		}

		this.rigidbody2D.velocity = new Vector2(0, 0);

	}


	public void SlowMovement() {

		// Crashes in power-up or super mode keep full speed.
		if(this.control.isPowerUpMode || this.control.isSuperMode) return;

		this.maxSpeed = limitMinSpeed;

	}

	public void ChangeSuperMode(bool isSuper) {

		if(isSuper) {

			anim.SetBool("SuperMode", true);

			this.control.ChangeMagneticMode(control.magnetTime);

			Debug.LogError(control.magnetTime);

			this.control.isSuperMode = true;

			this.maxSpeed = 60;

			this.anim.transform.localEulerAngles = new Vector3(52.0f, 170.0f, 66.0f);
			this.anim.transform.localPosition = new Vector3(-2.0f, 2.0f, -1.0f);


			StartCoroutine(this.ChangeCharacterScale(true));

		} else {

			anim.SetBool("SuperMode", false);

			this.rigidbody2D.isKinematic = false;

			this.maxSpeed = limitMaxSpeed;

			this.control.isSuperMode = false;

			this.anim.transform.localEulerAngles = new Vector3(0, 120, 0);
			this.anim.transform.localPosition = new Vector3(0, 0, -1.0f);

			StartCoroutine(this.ChangeCharacterScale(false));

		}

	}

	/// <summary>
	/// Same as turning super mode off, except that the scale is left unchanged.
	/// </summary>
	public void ResetSuperMode() {

		anim.SetBool("SuperMode", false);

		this.rigidbody2D.isKinematic = false;

		this.maxSpeed = limitMaxSpeed;

		this.control.isSuperMode = false;

		this.anim.transform.localEulerAngles = new Vector3(0, 120, 0);
		this.anim.transform.localPosition = new Vector3(0, 0, -1.0f);

	}

	/// <summary>
	/// maxSpeed is set to 60 before the branch; the off path then returns it to limitMaxSpeed and
	/// removes the object tagged Power.
	/// </summary>
	public void ChangePowerUpMode(bool isPower) {

		this.maxSpeed = 60;

		if(isPower) {

			this.control.isPowerUpMode = true;

			// Stops every coroutine on this behaviour, so two scale changes never overlap. The
			// step-puff loop started in Start is started again.
			this.StopAllCoroutines();
			StartCoroutine(this.RunPuffEffect());

			StartCoroutine(this.ChangeCharacterScale(true));

			this.maxSpeed = 60;

		} else {

			this.control.isPowerUpMode = false;

			this.StopAllCoroutines();
			StartCoroutine(this.RunPuffEffect());

			StartCoroutine(this.ChangeCharacterScale(false));
			this.removePowerFX();

			this.maxSpeed = limitMaxSpeed;

		}

	}

	public void removePowerFX() {

		GameObject powerFX = GameObject.FindGameObjectWithTag("Power");

		if(powerFX != null)

			Destroy(powerFX);

	}

	/// <summary>
	/// Growing goes from scale 1 toward 3 at 2 per second, about 1 second, with pitch 1.2;
	/// shrinking goes back toward 1 at 1 per second, about 2 seconds, with pitch 1.
	/// </summary>
	IEnumerator ChangeCharacterScale(bool isPower) {

		if(isPower) {

			SoundManager.ChangePitch(1.2f, true);

			float delta = 1.0f;

			while(delta < 3.0f) {

				this.transform.localScale = new Vector3(delta, delta, delta);

				yield return new WaitForEndOfFrame();

				delta = (delta + Time.deltaTime * 2) > 3 ? 3 : delta + Time.deltaTime * 2;

			}

		} else {

			SoundManager.ChangePitch(1f, false);

			float delta = 3.0f;

			while(delta > 1.0f) {

				this.transform.localScale = new Vector3(delta, delta, delta);

				yield return new WaitForEndOfFrame();

				delta = (delta - Time.deltaTime * 1.0f) < 1 ? 1 : delta - Time.deltaTime * 1.0f;

			}

		}

	}

	/// <summary>
	/// Zoom grows with distance from recentHeight. Example: 10 units up gives orthographic size
	/// 16.5 on every camera and follow weights x 18 and y 2.
	/// </summary>
	void ControlCamearaAttribute() {

		float delta = Mathf.Abs(this.transform.localPosition.y - recentHeight);

		mainCamera.orthographicSize = 13.5f + delta * 0.3f;
		Camera[] bgCameras = GameManager.GetBackgroundCameras();

		foreach(Camera camera in bgCameras) {

			camera.orthographicSize = 13.5f + delta * 0.3f;

		}

		Follow2DCharacter follow = mainCamera.gameObject.transform.parent.GetComponent<Follow2DCharacter>();

		follow.weight.x = 15f + delta * 0.3f;
		follow.weight.y = 9 - delta * 0.7f;

	}

	void RestoreCameraAttribute() {

		mainCamera.orthographicSize = 13.5f;
		Camera[] bgCameras = GameManager.GetBackgroundCameras();

		foreach(Camera camera in bgCameras) {

			camera.orthographicSize = 13.5f;

		}

		Follow2DCharacter follow = mainCamera.gameObject.transform.parent.GetComponent<Follow2DCharacter>();

		follow.weight.x = 15f;
		follow.weight.y = 9;

	}

	/// <summary>
	/// Stricter than the linecast in Update: grounded only when groundCheck lies above the hit
	/// BoxCollider2D's top edge, computed without scale. Example: a box at y 2 with center 0 and
	/// height 4 has its top at 4.
	/// </summary>
	void CheckGround() {

		RaycastHit2D hit = Physics2D.Linecast(this.transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground") |  1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("Collision"));

		grounded = false;

		if(hit && hit.collider != null) { 

			BoxCollider2D bound = hit.collider.GetComponent<BoxCollider2D>();

			if(bound != null) {

				float upBounds = bound.gameObject.transform.position.y + bound.center.y + bound.size.y * 0.5f;

				if(groundCheck.position.y > upBounds) {

					grounded = true;

				}
			}


		}

		Debug.Log(grounded);

	}

	void Update() {

		// A hit on the Ground, Obstacle or Collision layers counts as ground and re-arms the
		// double jump.
		grounded = Physics2D.Linecast(this.transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("Collision"));

		if(grounded) {

			anim.SetBool("Jump", false);

			anim.SetBool("TwoStepJump", false);

			this.isPossibleDoubleJump = true;

		}

		// At or below this world height the cameras return to normal and recentHeight records the
		// local height as the zoom baseline.
		if(this.transform.position.y <= -5.86f) {

			recentHeight = this.transform.localPosition.y;

			this.RestoreCameraAttribute();

		} else {

			this.ControlCamearaAttribute();

		}

		// The first jump needs ground; in the air one more tap is allowed until ground is touched
		// again.
		if(Input.GetMouseButtonDown(0) && grounded) {

			anim.SetBool("Jump", true);

			jump = true;

		}

		//Double Jump
		if(Input.GetMouseButtonDown(0) && !grounded && !doubleJump && this.isPossibleDoubleJump) {

			anim.SetBool("TwoStepJump", true);

			doubleJump = true;

			this.isPossibleDoubleJump = false;

		}


	}

	void CalculateSpeed() {



		// Adds speedWeight per second while at or below the cap, so it can pass it by one step; at
		// 3 per second, 10 to 40 takes 10 seconds.
		if(this.maxSpeed <= this.limitMaxSpeed) {

			maxSpeed = maxSpeed + Time.deltaTime * this.speedWeight;

		}


	}

	void FixedUpdate() {

		if(stop) return;

		CalculateSpeed();

		
		// The Speed animator parameter is set to the absolute value of the horizontal input.
		float h = 1f;
		anim.SetFloat("Speed", Mathf.Abs(h));

		//SuperMode.
		if(this.control.isSuperMode) {

			// In super mode the height is held at 1.5 or lower.
			if(this.transform.position.y > 1.5f) {
				Vector3 position = this.transform.localPosition;
				position.y = 1.5f;

				this.transform.localPosition = position;

			}

		}

		// ... and if the player isn't traveling at max speed...
		if(h * rigidbody2D.velocity.x < maxSpeed) {

			// ... add a force to the player.
			rigidbody2D.AddForce(Vector2.right * h * moveForce);

			// On the first physics step of ground contact the velocity is reset to (maxSpeed, 0),
			// cancelling the landing's vertical speed.
			if(grounded && !checkGround) {

				rigidbody2D.velocity = new Vector2(maxSpeed, 0);
				rigidbody2D.AddForce(Vector2.right * h * moveForce);


			}

		}

		// ... set the player's velocity to the maxSpeed in the x axis.
		if(Mathf.Abs(rigidbody2D.velocity.x) > maxSpeed) {


			// Super mode makes the body kinematic and lifts it at 10 units per second when below
			// 0.5; the return skips the jumps and the checkGround update for this step.
			if(this.control.isSuperMode) {
				rigidbody2D.isKinematic = true;

				if(this.transform.localPosition.y < 0.5f) {
					rigidbody2D.velocity = new Vector2(Mathf.Sign(rigidbody2D.velocity.x) * maxSpeed, 10.0f);
				}

				return;

			} else {
				rigidbody2D.velocity = new Vector2(Mathf.Sign(rigidbody2D.velocity.x) * maxSpeed, rigidbody2D.velocity.y);
			}



		}

		// If the player should jump...
		if (jump) {


			SoundManager.PlaySound(SFX.JUMP);

			Vector3 position = new Vector3(this.transform.position.x + 1.5f, transform.position.y + 1.5f, -5);

			FXManager.CreateFX(FX.JUMP, position, 1, this.fxRoot);

			anim.SetTrigger("Jump");

			rigidbody2D.AddForce(new Vector2(maxSpeed, jumpForce));


			// Make sure the player can't jump again until the jump conditions from Update are satisfied.
			jump = false;

		}

		if(this.doubleJump) {


			SoundManager.PlaySound(SFX.JUMP);

			Vector3 position = new Vector3(this.transform.position.x + 1.5f, transform.position.y + 1.5f, -5);

			FXManager.CreateFX(FX.JUMP, position, 1, this.fxRoot);
			// Replaces vertical speed with 40 and multiplies horizontal speed by 1.3; ReleaseJump
			// clears the animator's jump flags after the frame.
			this.rigidbody2D.velocity = new Vector2(this.rigidbody2D.velocity.x * 1.3f, 40);

			this.doubleJump = false;

			StartCoroutine(this.ReleaseJump());

		}

		this.checkGround = this.grounded;
	}

	IEnumerator ReleaseJump() {

		yield return new WaitForEndOfFrame();
		anim.SetBool("TwoStepJump", false);
		anim.SetBool("Jump", false);


	}

	/// <summary>
	/// Every 0.1 seconds spawns a half-second step puff while grounded and faster than
	/// limitMinSpeed, so no puffs appear right after a crash slowdown.
	/// </summary>
	IEnumerator RunPuffEffect() {


		while(true) {


			if(this.grounded && maxSpeed > limitMinSpeed) {
				Vector3 position = new Vector3(this.transform.position.x - 0.5f, this.transform.position.y + 0.5f, -5);

				FXManager.CreateFX(FX.STEP, position, 0.5f, this.fxRoot);
			}

			yield return new WaitForSeconds(0.1f);

		}
	}



}
