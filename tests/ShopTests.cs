/*
 * Covers the coin shop, the ruby shop with its billing calls, and iOS receipts with the stored
 * purchase list. Store reaches the Android activity through the usual UnityPlayer class, and the
 * tests switch its paid flag to choose whether a purchase goes through.
 */
using UnityEngine;
using Xunit;

public class ShopTests {

	static AndroidJavaObject Store() {
		return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
	}

	[Fact]
	public void CoinShopBuysCoinForRubiesAfterYesOnly() {
		using(Play play = new Play()) {
			play.Login();
			play.Run("click closeButton", "click coinShopButton", "click items[0]", "click noButton");
			Assert.Equal(0, play.Count("buyRuby"));
			// Yes on items[4] sends no buyRuby request either.
			play.Run("click items[4]", "click yesButton");
			Assert.Equal(0, play.Count("buyRuby"));
			play.Run("click items[0]", "click yesButton", "wait 0.1");
			// items[0] costs 10 rubies (100 to 90) and gives 1,000 coin (1,100 to 2,100).
			Assert.Equal(90, CharacterManager.GetAccountInfo().money);
			Assert.Equal("2,100", Play.Text("coinLabel"));
			Assert.NotNull(Play.Find<UIEvent_PopupComplete>());
			play.Run("click closeButton", "click items[1]");
			Assert.NotNull(Play.Find<UIEvent_PopupBuy>());
			play.Run("click noButton", "click closeButton", "wait 0.1");
			Assert.Null(Play.Find<UIEvent_Shop_Coin>());
			Assert.True(Play.ModelShown());
		}
	}

	[Fact]
	public void RubyShopIsUnpaidUnlessTheTestPaysThenCreditsAndConsumes() {
		using(Play play = new Play()) {
			play.Login();
			play.Run("click closeButton", "click rubyShopButton", "click items[2]", "wait 0.1");
			Assert.Contains("billing: buyProduct " + UIEvent_Shop_Ruby.ruby120, play.Output);
			Assert.Equal(100, CharacterManager.GetAccountInfo().money);
			// A second click within a second of the last purchase sends nothing; after a
			// one-second wait the click is sent.
			play.Run("click items[1]");
			Assert.Equal(0, play.Count("Ruby55"));
			play.Run("wait 1", "click items[1]", "wait 0.1");
			Assert.Equal(1, play.Count("Ruby55"));
			// The paid flag is reset in finally so a failing step cannot leave the store paying
			// for later purchases.
			Store().SetPaid(true);
			try {
				play.Run("wait 1", "click items[1]", "wait 0.1");
			} finally {
				Store().SetPaid(false);
			}
			// A paid Ruby55 purchase adds 55 rubies (100 to 155), and the product is consumed
			// afterwards.
			Assert.Equal(155, CharacterManager.GetAccountInfo().money);
			Assert.Contains("billing: cosumeThisItem", play.Output);
			Assert.NotNull(Play.Find<UIEvent_PopupComplete>());
			Assert.Equal("155", Play.Text("moneyLabel"));
		}
	}

	[Fact]
	public void IosReceiptIsCreditedOnlyWithAProductAndStoredPurchasesKeepTheLast() {
		using(Play play = new Play()) {
			play.Login();
			bool? credited = null, refused = null;
			// A receipt that names a product is credited with 400 rubies, taking 100 to 500, and
			// one without a product is refused.
			Play.Named("ApplicationManager").AddComponent<Protocol_Reload>().RequestIOSReceipt(ok => credited = ok, "receipt-shop.Ruby400-signed");
			play.Run("wait 0.1");
			Play.Named("ApplicationManager").AddComponent<Protocol_Reload>().RequestIOSReceipt(ok => refused = ok, "receipt-signed");
			play.Run("wait 0.1");
			Assert.True(credited);
			Assert.False(refused);
			Assert.Equal(500, CharacterManager.GetAccountInfo().money);
			// Stored purchases act like a stack: getLastItem returns the newest product and data,
			// and removeLastItem drops it so the one before is returned.
			Assert.Null(StoredUserData.getLastItem());
			StoredUserData.addItem("Ruby10", "first");
			StoredUserData.addItem("Ruby55", "second");
			Assert.Equal(new[] { "Ruby55", "second" }, StoredUserData.getLastItem());
			Assert.True(StoredUserData.removeLastItem());
			Assert.Equal(new[] { "Ruby10", "first" }, StoredUserData.getLastItem());
		}
	}
}
