/// <summary>
/// Kinds of course item that Item reports, with its amount, when eaten.
/// </summary>
public enum ItemType {
	AbsoulteHealth,
	PercentHealth,
	GetMoney,
	PowerUp,
	Magnet
}
