/// <summary>
/// Tells that a purchase is complete; the close button closes it.
/// </summary>
public class UIEvent_PopupComplete : UIEvent_DailyBonus {
}
