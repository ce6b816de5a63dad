using UnityEngine;

/// <summary>
/// A yes / no popup: each button calls back true or false and closes it.
/// </summary>
public class UIEvent_PopupBuy : MonoBehaviour {
	public MyUIButtonMessage yesButton;
	public MyUIButtonMessage noButton;

	System.Action<bool> callback;

	public void SetCallback(System.Action<bool> callback) {
		this.callback = callback;
	}

	void Start () {
		yesButton.SetValueChangedDelegate(delegate(System.Object obj) {
			Answer(true);
		});
		noButton.SetValueChangedDelegate(delegate(System.Object obj) {
			Answer(false);
		});
	}

	protected virtual void Answer(bool ok) {
		SoundManager.PlaySound(SFX.BUTTON);
		Destroy(gameObject);
		if(callback != null)
			callback(ok);
	}
}
