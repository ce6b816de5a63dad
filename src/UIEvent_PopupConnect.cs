/// <summary>
/// Tells that the server cannot be reached; the close button closes it.
/// </summary>
public class UIEvent_PopupConnect : UIEvent_DailyBonus {
}
