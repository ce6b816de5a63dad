// Stand-in for the Facebook SDK (a sign-in service). The player, friends and invitable friends come
// from facebook.json beside it (or the file FB_DATA names); "cachedSession" makes Init find the
// player logged in. API answers me, me/friends and me/invitable_friends in the Graph API's form.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Facebook {
	public delegate void InitDelegate();
	public delegate void FacebookDelegate(FBResult result);
	public enum HttpMethod { GET, POST }
}

public class FBResult {
	public string Text;
	public string Error;
}

public static class FB {
	static JObject data;
	static string folder;
	static int posts;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? (string)data["player"]["id"] : ""; } }
	public static string AccessToken { get { return IsLoggedIn ? "token-" + UserId : ""; } }

	public static void Init(Facebook.InitDelegate onInitComplete) {
		string path = Environment.GetEnvironmentVariable("FB_DATA") ?? Path.Combine(AppContext.BaseDirectory, "facebook.json");
		folder = Path.GetDirectoryName(Path.GetFullPath(path));
		data = JObject.Parse(File.ReadAllText(path));
		IsLoggedIn = (bool)data["cachedSession"];
		onInitComplete();
	}

	/// <summary>
	/// Logs in at once and ignores scope, where the Facebook SDK opens its login dialog asking for
	/// those permissions.
	/// </summary>
	public static void Login(string scope, Facebook.FacebookDelegate callback) {
		IsLoggedIn = true;
		callback(new FBResult { Text = new JObject { ["is_logged_in"] = true, ["user_id"] = UserId, ["access_token"] = AccessToken }.ToString() });
	}

	public static void Logout() { IsLoggedIn = false; }

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback) {
		// The method and everything after '?' are ignored, so me?fields=email returns the whole
		// player object, not only the requested fields as the Graph API does.
		string path = query.Split('?')[0];
		if(!IsLoggedIn) { callback(new FBResult { Error = "not logged in" }); return; }
		if(path == "me") { callback(new FBResult { Text = data["player"].ToString() }); return; }
		JToken users = path == "me/friends" ? data["friends"] : path == "me/invitable_friends" ? data["invitableFriends"] : null;
		if(users == null) { callback(new FBResult { Error = "unknown path " + path }); return; }
		JArray list = new JArray(users.Select(u => new JObject {
			["id"] = u["id"], ["name"] = u["name"],
			["picture"] = new JObject { ["data"] = new JObject { ["url"] = new Uri(Path.Combine(folder, (string)u["picture"])).AbsoluteUri } }
		}));
		callback(new FBResult { Text = new JObject { ["data"] = list }.ToString() });
	}

	public static void Feed(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", Facebook.FacebookDelegate callback = null) {
		Console.WriteLine("feed: " + linkCaption + " " + link + " " + picture);
		callback(new FBResult { Text = new JObject { ["id"] = UserId + "_" + ++posts }.ToString() });
	}

	public static void AppRequest(string message, string[] to, string title = "", Facebook.FacebookDelegate callback = null) {
		Console.WriteLine("app request to " + string.Join(",", to) + ": " + message);
		callback(new FBResult { Text = new JObject { ["request"] = (++posts).ToString(), ["to"] = new JArray(to) }.ToString() });
	}
}
