/*
 * Holds the runner's health, power gauge, money and timed modes, and drives them with coroutines.
 * InitalizeCharacter must run before StartGame: it derives stats from CharacterManager upgrades
 * and raises MovementBehavior's speed cap. StartGame starts a health drain that ends in GameOver,
 * while ItemBehavior and CollideBehavior call the public Add, Save and Change methods. A repeat
 * trigger of the magnet or blink mode refreshes the running loop's timer field instead of starting
 * a second loop. MovementBehavior also reads and writes isSuperMode and isPowerUpMode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CollideBehavior))]
[RequireComponent(typeof(MovementBehavior))]
[RequireComponent(typeof(ItemBehavior))]
public class CharacterControl : MonoBehaviour {

	public float maxHP;
	public float curHP;
	public int maxPower;
	public int curPower;
	public int saveMoney;
	public bool isMagneticMode;
	public bool isSuperMode;
	public bool isPowerUpMode;
	public MovementBehavior movementBehavior;
	public Shader beforeShader;
	public Shader afterShader;
	public SkinnedMeshRenderer[] bodyRenderer;
	public MeshRenderer[] headRenderer;
	public float damageDecraseRatio;
	public float magnetTime;

	private int selectIndex;
	private float waitTime;
	private float waitTimeForPowerMode;
	private float time;

	public bool isBlinkMode;

	public float CurrentHP {
		get { return this.curHP; }
	}

	public float MaxHP {
		get { return this.maxHP; }
	}

	public int CurrentPower {
		get { return this.curPower; }
	}


	public int MaxPower {
		get { return this.maxPower; }
	}

	public int Money {
		get { return this.saveMoney; }
	}

	/// <summary>
	/// Each multiplier truncates HP to a whole number. Example: energy 100 with index 1 gives 130
	/// HP; index 2 gives 120 HP and 1.2 times the magnet time; index 3 gives 115 HP and adds 0.5 to
	/// damage reduction. The speed upgrade is added to limitMaxSpeed, so each call raises the cap
	/// again.
	/// </summary>
	public void InitalizeCharacter(int selectIndex) {

		this.selectIndex = selectIndex;

		CharacterAttribute attribute = CharacterManager.GetCharacterAttribute(selectIndex);
		this.curHP = this.maxHP = (int)(CharacterManager.GetCharacterUpgradeStatus(attribute.energy).energy);

		if(selectIndex == 1) {
			this.curHP = this.maxHP = (int)(this.maxHP * 1.3f);
		}

		this.magnetTime = CharacterManager.GetCharacterUpgradeStatus(attribute.magnetic).magnet;

		if(selectIndex == 2) {
			this.curHP = this.maxHP = (int)(this.maxHP * 1.2f);
			this.magnetTime = this.magnetTime * 1.2f;
		}

		this.damageDecraseRatio = CharacterManager.GetCharacterUpgradeStatus(attribute.shield).defence;

		if(selectIndex == 3) {
			this.curHP = this.maxHP = (int)(this.maxHP * 1.15f);
			this.damageDecraseRatio = this.damageDecraseRatio + 0.5f;
		}

		this.movementBehavior.limitMaxSpeed = this.movementBehavior.limitMaxSpeed + CharacterManager.GetCharacterUpgradeStatus(attribute.speed).speed;


		this.curPower = 0;
		this.maxPower = 200;
		this.saveMoney = 0;

		this.isMagneticMode = false;
		this.isSuperMode = false;
		this.isPowerUpMode = false;

	}

	public void StartGame() {


		StartCoroutine(this.PlayGame());
		this.movementBehavior.StartGame();

	}

	/// <summary>
	/// Drains 0.13 HP every 0.1 seconds, so 130 HP lasts about 100 seconds without pickups; the
	/// check after the wait starts GameOver once and ends the loop.
	/// </summary>
	IEnumerator PlayGame() {

		WarningPannelState(true);

		while(true) {

			if(this.curHP > 0) {

				this.curHP = this.curHP - 0.13f;

			}

			yield return new WaitForSeconds(0.1f);

			if(this.curHP <= 0) {
				StartCoroutine(this.GameOver());
				break;
			}

		}

	}

	/// <summary>
	/// Gravity 20 makes the body drop while MovementBehavior slows it; after 3 seconds the record
	/// screen gets the money and the truncated x position.
	/// </summary>
	IEnumerator GameOver() {

		WarningPannelState(false);

		this.movementBehavior.Failure();
		this.rigidbody2D.gravityScale = 20;

		yield return new WaitForSeconds(3.0f);

		SoundManager.ResetPitch();
		UIFactory.CreateRecordUI(0, this.saveMoney, (int)transform.position.x, selectIndex);



	}

	/// <summary>
	/// Clears the warning flash by zeroing the panel alpha and removing any TweenAlpha that
	/// CollideBehavior added.
	/// </summary>
	void WarningPannelState(bool state) {

		UIPanel warningPannel = GameObject.FindGameObjectWithTag("Warning").GetComponent<UIPanel>();
		warningPannel.alpha = 0;
		TweenAlpha tweenAlpha = warningPannel.gameObject.GetComponent<TweenAlpha>();
		Destroy(tweenAlpha);

	}
		

	public void AddHP(int amount) {

		if(this.curHP < this.maxHP)
			this.curHP = (this.curHP + amount) > this.maxHP ? this.maxHP : this.curHP + amount;

	}

	/// <summary>
	/// The percent applies to current HP, not MaxHP, and the sum is truncated and capped at maxHP.
	/// Example: 50 HP with 20 gives 60.
	/// </summary>
	public void AddPercentHP(int percent) {

		if(this.curHP < this.maxHP) {

			float resultHP = this.curHP + this.curHP * percent * 0.01f;

			this.curHP = (int)resultHP > this.maxHP ? this.maxHP : (int)resultHP;

		}
	}

	public void SaveMoney(int amount) {

		this.saveMoney = this.saveMoney + amount;
		UIEvent_Run.ScaleToGoldLabel();

	}

	/// <summary>
	/// The argument is replaced by magnetTime; if MagneticLoop is already counting down, only its
	/// timer is refilled.
	/// </summary>
	public void ChangeMagneticMode(float time) {

		time = magnetTime;

		if(this.waitTime > 0)
			this.waitTime = time;
		else {
			this.waitTime = time;
			StartCoroutine(this.MagneticLoop(time));
		}

	}

	/// <summary>
	/// The Aura effect goes through the tag overload, which skips it if one exists, and is found
	/// and destroyed by that tag when the countdown ends.
	/// </summary>
	IEnumerator MagneticLoop(float time) {

		this.isMagneticMode = true;

		FXManager.CreateFX(FX.AURA, this.transform.position, this.transform, "Aura");

		while(this.waitTime > 0) {



			yield return new WaitForEndOfFrame();
			this.waitTime -= Time.deltaTime;

		}

		this.waitTime = 0;
		this.isMagneticMode = false;


		Destroy(GameObject.FindGameObjectWithTag("Aura"));


	}

	void InitBlinkMode() {

		this.isBlinkMode = false;
		this.ChangeShader(true);

	}

	/// <summary>
	/// An amount of exactly 300 resets the countdown to 5 seconds even during power-up mode; other
	/// amounts are ignored then. Example: 150 plus 60 reaches 200, so the mode starts, the gauge is
	/// zeroed, then set to 60 by the clamp below.
	/// </summary>
	public void AddPower(int amount) {

		if(amount == 300)
			this.waitTimeForPowerMode = 5;

		if(this.isPowerUpMode) return;

		UIEvent_Run.ScaleToPowerSlider();

		if(this.curPower + amount >= this.maxPower) {

			this.isPowerUpMode = true;
			this.curPower = 0;

			this.waitTimeForPowerMode = 5;

			Vector3 target = new Vector3(this.transform.position.x - 1.0f, this.transform.position.y + 3.0f, -5);

			FXManager.CreateFX(FX.POWER, target, 100, this.transform);


			StartCoroutine(this.PowerUpLoop(5));

		}


		this.curPower = (this.curPower + amount) > this.maxPower ? this.maxPower : curPower + amount;


	}



	/// <summary>
	/// After the 5-second countdown the mode ends, the gauge empties and a blink period starts,
	/// during which CollideBehavior deals no damage.
	/// </summary>
	IEnumerator PowerUpLoop(int time) {

		this.InitBlinkMode();

		this.movementBehavior.ChangePowerUpMode(true);

		while(this.waitTimeForPowerMode > 0) {

			yield return new WaitForEndOfFrame();
			this.waitTimeForPowerMode -= Time.deltaTime;
		}

		this.waitTimeForPowerMode = 0;

		yield return new WaitForEndOfFrame();

		this.movementBehavior.ChangePowerUpMode(false);

		this.isPowerUpMode = false;
		this.curPower = 0;

		this.ChangeBlinkMode();

	}

	/// <summary>
	/// Damage is scaled by 1 minus damageDecraseRatio and truncated; HP stops at 0. Example: 20
	/// damage with ratio 0.25 removes 15 HP.
	/// </summary>
	public void CollideToObstalce(int amount) {

		this.curHP = (this.curHP - (int)(amount * (1 - damageDecraseRatio))) > 0 ? (this.curHP - (int)(amount * (1 - this.damageDecraseRatio))) : 0;

		this.movementBehavior.SlowMovement();

		GameObject.FindWithTag("MainCamera").transform.parent.GetComponent<ShakeCamera>().ShakeCam();

	}

	/// <summary>
	/// While already blinking, this restarts the running loop's 2-second timer.
	/// </summary>
	public void ChangeBlinkMode() {
		if(this.isBlinkMode) {
			this.time = 0;
		}
		else {
			StartCoroutine(this.BlinkLoop());
		}
	}

	/// <summary>
	/// Toggles every 0.1 seconds, starting hidden, for 20 steps, then restores the normal look.
	/// </summary>
	IEnumerator BlinkLoop() {

		this.isBlinkMode = true;
		this.time = 0;

		bool isEnable = false;

		while(this.time < 2.0f) {
			this.ChangeShader(isEnable);
			isEnable = !isEnable;
			yield return new WaitForSeconds(0.1f);
			this.time = this.time + 0.1f;
		}

		this.isBlinkMode = false;
		this.ChangeShader(true);

	}

	/// <summary>
	/// false hides the head meshes and gives the body afterShader; true shows the head and restores
	/// beforeShader.
	/// </summary>
	void ChangeShader(bool enable) {

		Shader selectedShader;

		if(enable) {
			selectedShader = this.beforeShader;
		} else {
			selectedShader = this.afterShader;
		}

		foreach(MeshRenderer renderer in this.headRenderer) {
			renderer.enabled = enable;
		}

		foreach(SkinnedMeshRenderer renderer in this.bodyRenderer) {
			renderer.material.shader = selectedShader;
		}

	}



}
