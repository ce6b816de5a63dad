// Stand-in for the Android bridge and the game's billing activity behind it. It answers unpaid:
// buyProduct brings nothing back. Only a test's own SetPaid(true) makes it pay; then buyProduct
// sends ResponseConsumeItem to the object named AndroidManager, as UnitySendMessage does.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine {

	public class AndroidJavaClass {
		static readonly AndroidJavaObject activity = new AndroidJavaObject();
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public T GetStatic<T>(string field) where T : class {
			return className == "com.unity3d.player.UnityPlayer" && field == "currentActivity" ? activity as T : null;
		}
	}

	public class AndroidJavaObject {
		bool paid;
		int orders;

		public void SetPaid(bool value) { paid = value; }

		public void Call(string method, params object[] args) {
			Debug.Log("billing: " + method + " " + string.Join(" ", args));
			if(method != "buyProduct" || !paid) return;
			string purchase = new JObject { ["orderId"] = "order." + ++orders, ["productId"] = (string)args[0], ["purchaseToken"] = Guid.NewGuid().ToString("N") }.ToString(Newtonsoft.Json.Formatting.None);
			string signature = Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(purchase)));
			GameObject.Find("AndroidManager").SendMessage("ResponseConsumeItem", new JObject { ["mOriginalJson"] = purchase, ["mSignature"] = signature }.ToString(Newtonsoft.Json.Formatting.None));
		}
	}
}
