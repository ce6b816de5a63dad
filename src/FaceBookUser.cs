/// <summary>
/// A friend as the Graph API gives it, with the record the server keeps for them.
/// </summary>
[System.Serializable]
public class FaceBookUser {

	[System.Serializable]
	public class PictureData {
		public string url;
	}

	[System.Serializable]
	public class Picture {
		public PictureData data;
	}

	public string id;
	public string name;
	public Picture picture;

	public long record;
	public int recordCharecter;

	/// <summary>
	/// Higher record first.
	/// </summary>
	public int Compare(FaceBookUser a, FaceBookUser b) {
		return b.record.CompareTo(a.record);
	}
}
