using UnityEngine;

/// <summary>
/// Asks whether to quit: yes / no call back and close; yes also quits.
/// </summary>
public class UIEvent_PopupQuit : UIEvent_PopupBuy {

	protected override void Answer(bool ok) {
		base.Answer(ok);
		if(ok)
			Application.Quit();
	}
}
