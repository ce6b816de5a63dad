/// <summary>
/// Asks whether to play as a guest: yes / no call back and close.
/// </summary>
public class UIEvent_PopupGuest : UIEvent_PopupBuy {
}
