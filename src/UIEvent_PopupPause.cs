using UnityEngine;

/// <summary>
/// The run stands still while it is open. The resume button resumes the run and the music.
/// </summary>
public class UIEvent_PopupPause : MonoBehaviour {
	public MyUIButtonMessage resumeButton;

	void OnEnable() {
		Time.timeScale = 0;
	}

	void Start () {
		resumeButton.SetValueChangedDelegate(delegate(System.Object obj) {
			SoundManager.PlaySound(SFX.BUTTON);
			Time.timeScale = 1;
			SoundManager.ResumeBGM();
			Destroy(gameObject);
		});
	}
}
