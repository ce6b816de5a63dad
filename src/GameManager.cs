/*
 * One scene-wide GameManager holds the course and character templates, and its static methods
 * reach it through Instance, so Awake must have run first. StartGame clones both templates, points
 * the camera rig at the clone, builds the run HUD, then loads friend pictures one by one in a
 * coroutine. CloseGame destroys the three objects StartGame made.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Makes a run: the course and the character from their templates, the camera rig on the
/// character, the HUD; and removes them again.
/// </summary>
public class GameManager : MonoBehaviour {

	static GameManager Instance;

	public CharacterControl[] characters;
	public GameObject course;
	public Camera[] backgroundCameras;

	private int currentIndex;
	private GameObject currentCourse;
	private CharacterControl currentCharacter;
	private UIEvent_Run runUI;
	private List<Texture2D> friendTextures = new List<Texture2D>();

	void Awake() {
		if(Instance == null)
			Instance = this;
		else
			Debug.LogError("GameManager already have a Instance!");
	}

	void OnDestroy() {
		if(Instance == this)
			Instance = null;
	}

	public static void StartGame(int index) {

		Instance.currentIndex = index;
		Instance.currentCourse = Instantiate(Instance.course) as GameObject;

		CharacterControl character = Instantiate(Instance.characters[index]) as CharacterControl;
		character.InitalizeCharacter(index);
		Instance.currentCharacter = character;

		// The main camera's parent must carry Follow2DCharacter, as the scene's rig does.
		GameObject.FindWithTag("MainCamera").transform.parent.GetComponent<Follow2DCharacter>().target = character.transform;

		Instance.runUI = UIFactory.CreateRunUI(index, character);
		character.StartGame();

		Instance.StartCoroutine(Instance.LoadFriendTextures());
	}

	IEnumerator LoadFriendTextures() {

		friendTextures.Clear();

		if(UIEvent_Login.guestLogin)
			yield break;

		foreach(FaceBookUser user in FaceBookManager.getInstance().friends.data) {

			// Downloads run one at a time in friend order, so texture i matches friends.data[i].
			// GetTextureFriend gives null for a friend not loaded yet.
			WWW www = new WWW(user.picture.data.url);
			yield return www;

			friendTextures.Add(www.texture);
		}
	}

	public static int GetCurrentIndex() {
		return Instance.currentIndex;
	}

	public static Camera[] GetBackgroundCameras() {
		return Instance.backgroundCameras;
	}

	public static Texture2D GetTextureFriend(int index) {
		if(index < Instance.friendTextures.Count)
			return Instance.friendTextures[index];
		return null;
	}

	public static void CloseGame() {
		Destroy(Instance.currentCourse);
		Destroy(Instance.currentCharacter.gameObject);
		Destroy(Instance.runUI.gameObject);
	}
}
