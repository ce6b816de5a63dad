/*
 * Instantiates effect prefabs through one static instance set in Awake, so every static call needs
 * an FXManager in the scene. CreateFX with a lifetime parents and places a new effect and destroys
 * it after that many seconds; the tag overload spawns at z = -5 only when no object with the tag
 * exists and leaves removal to the caller. The enable flag persists in PlayerPrefs key "Fx", where
 * 0 means on; CreateFX does not read it, so callers such as ItemBehavior check GetState.
 */
using UnityEngine;

public class FXManager : MonoBehaviour {

	private static FXManager Instance;

	[System.Serializable]
	public class InGame {
		
		public GameObject step;
		public GameObject jump;
		public GameObject food;
		public GameObject crash;
		public GameObject heal;
		public GameObject coin;
		public GameObject magnet;
		public GameObject aura;
		public GameObject[] hit;
		public GameObject power;
		public GameObject countdown;
		
	}


	public InGame inGame;


	public bool enable;


	/// <summary>
	/// A later instance only logs a message and leaves the first as Instance.
	/// </summary>
	void Awake() {

		if(Instance == null)
			Instance = this;
		else
			Debug.Log("FxManager already have a Instance!");

	}

	void Start() {

		if(PlayerPrefs.GetInt("Fx", 0) == 0) {
			enable = true;
		} else {
			enable = false;
		}

	}

	public GameObject Init(FX name) {

		GameObject fx = null;

		// An FX value with no case returns null.
		switch(name) {

		case FX.STEP:

			fx = Instantiate(Instance.inGame.step) as GameObject;

			break;
	
		case FX.JUMP:
			fx = Instantiate(Instance.inGame.jump) as GameObject;
			break;

		case FX.FOOD:
			fx = Instantiate(Instance.inGame.food) as GameObject;
			break;

		case FX.CRASH:
			fx = Instantiate(Instance.inGame.crash) as GameObject;
			break;

		case FX.HEAL:
			fx = Instantiate(Instance.inGame.heal) as GameObject;
			break;

		case FX.COIN:
			fx = Instantiate(Instance.inGame.coin) as GameObject;
			break;

		case FX.MAGNET:
			fx = Instantiate(Instance.inGame.magnet) as GameObject;
			break;

		case FX.AURA:
			fx = Instantiate(Instance.inGame.aura) as GameObject;
			break;

		case FX.HIT:
			// Random.Range with ints excludes 3, so one of hit entries 0 to 2 is chosen and hit
			// needs at least three entries.
			fx = Instantiate(Instance.inGame.hit[Random.Range(0, 3)]) as GameObject;
			break;

		case FX.POWER:
			fx = Instantiate(Instance.inGame.power) as GameObject;
			break;

		case FX.COUNTDOWN:
			fx = Instantiate(Instance.inGame.countdown) as GameObject;
			break;

		}
		
		return fx;
	}

	public static void CreateFX(FX name, Vector3 position, float destroyTime, Transform parent) {

		GameObject fx = Instance.Init(name);
		
		fx.transform.parent = parent;
		fx.transform.position = position;
		fx.transform.localEulerAngles = Vector3.one;

		Destroy(fx, destroyTime);

	}

	public static void CreateFX(FX name, Vector3 position, Transform parent, string tag) {

		if(GameObject.FindGameObjectWithTag(tag)) return;

		GameObject fx = Instance.Init(name);
		
		fx.transform.parent = parent;
		fx.transform.position = new Vector3(position.x, position.y, -5);

		Debug.Log(fx.transform.position);

		fx.transform.localEulerAngles = Vector3.one;

	}

	public static void ChageState() {

		Instance.enable = !Instance.enable;

		if(Instance.enable) {
			PlayerPrefs.SetInt("Fx", 0);
		}
		else {
			PlayerPrefs.SetInt("Fx", 1);
		}

	}

	public static bool GetState() {
		return Instance.enable;
	}


}
