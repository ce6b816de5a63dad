/*
 * Facebook: the login, the friends load and the game server login each run in the previous
 * callback. A failed login stops there, a failed friends load still goes on, and the server's
 * answer picks the lobby or the connect popup. Guest: after yes, a run with character 0 starts
 * without the lobby.
 */
using UnityEngine;

/// <summary>
/// The login screen: Facebook login to the lobby, or a guest run with character 0.
/// </summary>
public class UIEvent_Login : MonoBehaviour {

	/// <summary>
	/// GameManager reads this to skip loading friend pictures.
	/// </summary>
	public static bool guestLogin;

	public MyUIButtonMessage facebookButton;
	public MyUIButtonMessage guestButton;

	void Start () {
		facebookButton.SetValueChangedDelegate(delegate(System.Object obj) {
			SoundManager.PlaySound(SFX.BUTTON);
			FaceBookManager.getInstance().CallFBLogin(delegate(bool login) {
				if(!login)
					return;
				FaceBookManager.getInstance().InitFriendsInfo(delegate(bool friends) {
					gameObject.AddComponent<Protocol_AccountInfo>().LoginRequest(delegate(bool callback) {
						if(callback) {
							guestLogin = false;
							Destroy(gameObject);
							UIFactory.CreateLobbyUI();
						} else {
							UIFactory.CreatePopupConnect();
						}
					});
				});
			});
		});

		guestButton.SetValueChangedDelegate(delegate(System.Object obj) {
			SoundManager.PlaySound(SFX.BUTTON);
			UIFactory.CreatePopupGuest(delegate(bool ok) {
				if(ok) {
					guestLogin = true;
					CharacterManager.InitForGuest();
					Destroy(gameObject);
					GameManager.StartGame(0);
				}
			});
		});
	}
}
