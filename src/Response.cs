/// <summary>
/// The dialog answer of a feed or an app request.
/// </summary>
[System.Serializable]
public class Response {
	public bool cancelled;
}
