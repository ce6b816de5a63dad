/*
 * Creates UI screens and popups by cloning the prefab fields of a scene singleton. Each clone is
 * attached through NGUIManager, either to the window layer under the NGUI root or to the popup
 * layer under popupTransform. Each Create method returns the new component so callers can keep it
 * or configure it, and some pass in a callback or data before or after attaching. Every method
 * dereferences Instance and a prefab field, so both must be set in the scene before any call.
 */
using UnityEngine;

public class UIFactory : MonoBehaviour {

    static UIFactory Instance;

    public Transform root;

    /// <summary>
    /// These are prefab templates; each call clones one, so the field itself is never shown or
    /// changed.
    /// </summary>
    public UIEvent_Login loginUI;
    public UIEvent_Lobby lobbyUI;
    public UIEvent_PopupGuest popupGuestUI;
    public UIEvent_DailyBonus dailyBonusUI;
    public UIEvent_PopupSetting settingUI;
    public UIEvent_Shop_Coin coinShopUI;
    public UIEvent_Shop_Ruby RubyShopUI;
    public UIEvent_Loading loadingUI;
    public UIEvent_Run runUI;
    public UIEvent_Record recordUI;
    public UIEvent_Invite inviteUI;
    public UIEvent_PopupPause pauseUI;
    public UIEvent_Tutorial tutorial;
    public UIEvent_LevelUpBonus levelUpBonus;
    public UIEvent_PopupBuy popupBuy;
    public UIEvent_PopupQuit popupQuit;
    public UIEvent_PopupComplete completeUI;
    public UIEvent_FacebookBonus facebookBonusUI;
    public UIEvent_InviteBonus inviteBonusUI;
    public UIEvent_PopupConnect connectUI;
    public UIEvent_Review reviewUI;

    void Awake() {
        // OnDestroy below clears Instance only for the owner, which lets a later UIFactory take
        // over once this one is gone.
        if(Instance == null)
            Instance = this;
        else
            Debug.LogError("UIFactory already have a Instance!");
    }

    void OnDestroy() {
        if(Instance == this)
            Instance = null;
    }
    
    public static UIEvent_Login CreateLoginUI() {

        // Instantiate on a component clones its whole GameObject and returns the clone's matching
        // component, so the cast yields the new screen.
        UIEvent_Login target = Instantiate(Instance.loginUI) as UIEvent_Login;
        // On the window layer, the clone becomes a child of the NGUI root, which DestroyAllUI
        // clears.
        NGUIManager.CreateWindowUI(target.gameObject);
        return target;
    }

    public static UIEvent_Lobby CreateLobbyUI() {

        UIEvent_Lobby target = Instantiate(Instance.lobbyUI) as UIEvent_Lobby;
        NGUIManager.CreateWindowUI(target.gameObject);
        return target;
    }

    public static UIEvent_PopupGuest CreatePopupGuest(System.Action<bool> callback) {

        UIEvent_PopupGuest target = Instantiate(Instance.popupGuestUI) as UIEvent_PopupGuest;
        NGUIManager.CreateWindowUI(target.gameObject);
        // Here the callback is set after attaching, whereas CreatePopupBuy and CreatePopupQuit set
        // it before.
        target.SetCallback(callback);
        return target;
    }

    public static UIEvent_DailyBonus CreatePopupDailyBonus() {

        UIEvent_DailyBonus target = Instantiate(Instance.dailyBonusUI) as UIEvent_DailyBonus;
        NGUIManager.CreateWindowUI(target.gameObject);

        return target;
    }

    public static UIEvent_PopupSetting CreatePopupSetting() {

        UIEvent_PopupSetting target = Instantiate(Instance.settingUI) as UIEvent_PopupSetting;
        NGUIManager.CreateWindowUI(target.gameObject);

        return target;
    }

    public static UIEvent_Shop_Coin CreateCoinShop() {

        UIEvent_Shop_Coin target = Instantiate(Instance.coinShopUI) as UIEvent_Shop_Coin;
        NGUIManager.CreateWindowUI(target.gameObject);
        return target;
    }

    public static UIEvent_Shop_Ruby CreateRubyShop() {

        UIEvent_Shop_Ruby target = Instantiate(Instance.RubyShopUI) as UIEvent_Shop_Ruby;
        NGUIManager.CreateWindowUI(target.gameObject);
        return target;
    }

    /// <summary>
    /// The loading screen goes on the popup layer, so it stays above windows; ApplicationManager
    /// later closes it through UIEvent_Loading.DestroyLoading.
    /// </summary>
    public static UIEvent_Loading CreateLoadingUI(System.Action callback) {

        UIEvent_Loading target = Instantiate(Instance.loadingUI) as UIEvent_Loading;
        NGUIManager.CreatePopupUI(target.gameObject);
        target.SetCallback(callback);
        return target;
    }

    public static UIEvent_Run CreateRunUI(int selectIndex, CharacterControl characterControl) {

        // The clone is not attached to either layer, so it stays at the scene root with the
        // prefab's own transform, and DestroyAllUI does not remove it.
        UIEvent_Run target = Instantiate(Instance.runUI) as UIEvent_Run;
        target.SetCharacterIndex(selectIndex, characterControl);
        return target;
    }

    public static UIEvent_Record CreateRecordUI(int exp, int coin, int distance, int selectIndex) {

        UIEvent_Record target = Instantiate(Instance.recordUI) as UIEvent_Record;
        NGUIManager.CreateWindowUI(target.gameObject);
        // The record data is passed after attaching, with exp, coin and distance as ints.
        target.SetRecord(exp, coin, distance, selectIndex);

        return target;
    }

    public static UIEvent_Invite CreateInviteUI() {

        UIEvent_Invite target = Instantiate(Instance.inviteUI) as UIEvent_Invite;
        // The invite list goes on the popup layer rather than the window layer.
        NGUIManager.CreatePopupUI(target.gameObject);

        return target;
    }

    public static UIEvent_PopupPause CreatePopupPause() {

        UIEvent_PopupPause target = Instantiate(Instance.pauseUI) as UIEvent_PopupPause;
        NGUIManager.CreatePopupUI(target.gameObject);

        return target;
    }

    public static UIEvent_Tutorial CreateTutorial() {

        UIEvent_Tutorial target = Instantiate(Instance.tutorial) as UIEvent_Tutorial;
        NGUIManager.CreatePopupUI(target.gameObject);

        return target;
    }

    public static UIEvent_LevelUpBonus CreateLevelUpBonus(int coin) {

        UIEvent_LevelUpBonus target = Instantiate(Instance.levelUpBonus) as UIEvent_LevelUpBonus;
        // The coin amount is set before the clone is attached to the popup layer.
        target.SetInfo(coin);
        NGUIManager.CreatePopupUI(target.gameObject);

        return target;
    }

    public static UIEvent_PopupBuy CreatePopupBuy(System.Action<bool> callback) {

        UIEvent_PopupBuy target = Instantiate(Instance.popupBuy) as UIEvent_PopupBuy;
        target.SetCallback(callback);
        NGUIManager.CreatePopupUI(target.gameObject);

        return target;
    }

    /// <summary>
    /// ApplicationManager keeps the returned popup so Escape cannot open a second one while this
    /// one exists.
    /// </summary>
    public static UIEvent_PopupQuit CreatePopupQuit(System.Action<bool> callback) {

        UIEvent_PopupQuit target = Instantiate(Instance.popupQuit) as UIEvent_PopupQuit;
        target.SetCallback(callback);
        NGUIManager.CreatePopupUI(target.gameObject);

        return target;
    }

    public static UIEvent_PopupComplete CreatePopupComplete() {

        UIEvent_PopupComplete target = Instantiate(Instance.completeUI) as UIEvent_PopupComplete;
        NGUIManager.CreatePopupUI(target.gameObject);
        return target;
    }

    public static UIEvent_FacebookBonus CreatePopupFacebookBonus() {

        UIEvent_FacebookBonus target = Instantiate(Instance.facebookBonusUI) as UIEvent_FacebookBonus;
        NGUIManager.CreatePopupUI(target.gameObject);

        return target;
    }

    public static UIEvent_InviteBonus CreateInviteBonus(int index) {

        UIEvent_InviteBonus target = Instantiate(Instance.inviteBonusUI) as UIEvent_InviteBonus;
        // The bonus index is handed over before the popup is attached.
        target.SetBonus(index);
        NGUIManager.CreatePopupUI(target.gameObject);

        return target;
    }

    public static UIEvent_PopupConnect CreatePopupConnect() {
        UIEvent_PopupConnect target = Instantiate(Instance.connectUI) as UIEvent_PopupConnect;
        NGUIManager.CreatePopupUI(target.gameObject);
        return target;
    }

    /// <summary>
    /// The review prompt also lives on the popup layer, like the connect popup above.
    /// </summary>
    public static UIEvent_Review CreateReviewUI() {
        UIEvent_Review target = Instantiate(Instance.reviewUI) as UIEvent_Review;
        NGUIManager.CreatePopupUI(target.gameObject);
        return target;
    }
}
