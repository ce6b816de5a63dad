/*
 * Starts the app as a scene singleton. On start it shows a loading screen, initialises the
 * Facebook SDK, and then opens the lobby or the login screen depending on login state and the
 * server login result. It also returns the server address picked by serverType and collects a
 * newline-joined trace in data through WriteString. Initialize resets to the login screen by
 * clearing all windows. The static members dereference Instance, so an ApplicationManager must
 * already have run Awake.
 */
using UnityEngine;

public class ApplicationManager : MonoBehaviour {

    public enum ServerType {
        TestServer,
        LiveServer
    }

    public static ApplicationManager Instance;

    public bool isTest;
    public ApplicationManager.ServerType serverType;
    public string testServerURL;
    public string liveServerURL;
    public string serverVersion;
	public string data;

    public static string ServerURL {
        get {
            if(Instance.serverType == ServerType.TestServer)
                return Instance.testServerURL;
            else if(Instance.serverType == ServerType.LiveServer)
                return Instance.liveServerURL;
            else return string.Empty;
        }
    }
    public static string ServerVersion {
        get {
            return Instance.serverVersion;
        }
    }

    public static void WriteString(string str) {
        // Each call puts a newline before the text, so the first entry starts with a newline; a
        // null data counts as empty in the concatenation.
        Instance.data = Instance.data + "\n" + str;
    }

    void Awake() {
        // The first instance wins; a duplicate only logs an error and stays alive without
        // replacing Instance.
        if(Instance == null)
            Instance = this;
        else
            Debug.LogError("ApplicationManager already have a Instance!");
    }

    void OnDestroy() {
        if(Instance == this)
            Instance = null;
    }

    void Start() {
        UIFactory.CreateLoadingUI(delegate() {

        });

        initLogin();
    }

    public void initLogin() {

		WriteString("initLogin Call");
		FaceBookManager.getInstance().CallFBInit(delegate() {
			WriteString("FaceBookManager.getInstance().CallFBInit(()");
			// Every branch below destroys the loading UI created in Start. Only a logged-in user
			// whose friends loaded reaches the server login, and a failed friends load still opens
			// the lobby without it.
			if(FB.IsLoggedIn) {
				WriteString("FB.IsLoggedIn true");
				Debug.Log("UserId is already logined ");
				Debug.Log("UserId is " + FB.UserId);
				Debug.Log("AccessToken is " + FB.AccessToken);
				FaceBookManager.getInstance().InitFriendsInfo(delegate(bool obj) {
					WriteString("InitFriendsInfo " + obj);
					if(obj)
					{
						Instance.gameObject.AddComponent<Protocol_AccountInfo>()
							.LoginRequest(delegate(bool callback) {
							WriteString("  Instance.gameObject.AddComponent<Protocol_AccountInfo>().LoginRequest " + callback);
							UIEvent_Loading.DestroyLoading();
							if(callback){
								UIFactory.CreateLobbyUI();
							}
						});
					} else {
						UIEvent_Loading.DestroyLoading();
						UIFactory.CreateLobbyUI();
					}
				});
			} else {
				WriteString("FB.IsLoggedIn false");
				UIEvent_Loading.DestroyLoading();
				UIFactory.CreateLoginUI();
			}
		});
    }

    public static void Initialize() {
        NGUIManager.DestroyAllUI();
        UIFactory.CreateLoginUI();
    }

    UIEvent_PopupQuit quitUI;

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // Unity compares a destroyed popup as null, so once the quit popup closes, Escape can
            // open a new one; while it is open, further presses are ignored.
            if(quitUI == null) {
                quitUI = UIFactory.CreatePopupQuit(delegate(bool ok) {

                });
            }
        }
    }
}
