/*
 * Makes a click on the close button play the button sound and destroy this whole popup.
 */
using UnityEngine;
using System;

public class UIEvent_FacebookBonus : MonoBehaviour {
	public MyUIButtonMessage closeButton;
	
	void Start () {
		closeButton.SetValueChangedDelegate(delegate(System.Object obj) {
			SoundManager.PlaySound(SFX.BUTTON);
			Destroy(gameObject);
		});
	}
}
