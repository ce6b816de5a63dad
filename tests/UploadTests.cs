/*
 * Uploads screenshot bytes through Protocol_Upload and checks the round trip.
 */
using UnityEngine;
using Xunit;

public class UploadTests {

	static (bool, string) Upload(Play play, byte[] screenshot) {
		(bool, string) result = (false, null);
		new GameObject("Uploader").AddComponent<Protocol_Upload>().getUploadURL((ok, url) => result = (ok, url), screenshot);
		play.Run("wait 0.1");
		return result;
	}

	[Fact]
	public void ScreenshotUploadGivesUrlServingTheBytesAndFailsWithoutServer() {
		byte[] screenshot = { 137, 80, 78, 71, 0, 1, 2, 13, 10, 255 };
		using(Play play = new Play()) {
			(bool ok, string url) = Upload(play, screenshot);
			Assert.True(ok);
			Assert.Equal(screenshot, new WWW(url).bytes);
		}
		using(Play play = new Play(serverUp: false)) {
			// With the server down the callback reports failure with an empty URL.
			Assert.Equal((false, ""), Upload(play, screenshot));
		}
	}
}
