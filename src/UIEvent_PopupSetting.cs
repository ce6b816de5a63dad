/*
 * Settings popup that wires the close, logout, music and effects buttons, and on start sets the
 * two mute icons from the saved "sound" and "Fx" preferences. Each toggle button flips its
 * manager's state and the matching icon together, so the icon stays in step with the state.
 */
using UnityEngine;

public class UIEvent_PopupSetting : MonoBehaviour {
	public MyUIButtonMessage closeButton;
	public MyUIButtonMessage logoutButton;
	
	public MyUIButtonMessage soundButton;
	public MyUIButtonMessage fxButton;
	
	public UISprite muteSpriteForSound;
	public UISprite MuteSpriteForFx;

	void Start () {
		
		// A missing key reads as 0, so the icon's active flag is inverted from its prefab setting;
		// any other value leaves the flag unchanged.
		if (PlayerPrefs.GetInt ("sound" , 0) == 0) {
			muteSpriteForSound.gameObject.SetActive(! muteSpriteForSound.gameObject.activeSelf);
		} else {
		
			muteSpriteForSound.gameObject.SetActive(muteSpriteForSound.gameObject.activeSelf);
		}
		
		if (PlayerPrefs.GetInt ("Fx" , 0) == 0) {
			MuteSpriteForFx.gameObject.SetActive(! MuteSpriteForFx.gameObject.activeSelf);
		} else {
		
			MuteSpriteForFx.gameObject.SetActive(MuteSpriteForFx.gameObject.activeSelf);
		}
		
		
		
		
		closeButton.SetValueChangedDelegate ((obj) => {
			SoundManager.PlaySound(SFX.BUTTON);
			Destroy(this.gameObject);
		});

		logoutButton.SetValueChangedDelegate ((obj) => {
			SoundManager.PlaySound(SFX.BUTTON);
			// Logout resets the application, tears down every UI, signs out of Facebook, and then
			// builds the login screen.
			ApplicationManager.Initialize();
			NGUIManager.DestroyAllUI();
			FaceBookManager.getInstance().CallFBLogout();
			UIFactory.CreateLoginUI();
			
		});
		
		soundButton.SetValueChangedDelegate((obj)=>{
			SoundManager.PlaySound(SFX.BUTTON);
			SoundManager.ChageState();
			muteSpriteForSound.gameObject.SetActive(! muteSpriteForSound.gameObject.activeSelf);
		});
		
		fxButton.SetValueChangedDelegate ((obj)=>{
		
			SoundManager.PlaySound(SFX.BUTTON);
			FXManager.ChageState();
			MuteSpriteForFx.gameObject.SetActive(! MuteSpriteForFx.gameObject.activeSelf);
		});
		
	}

}
