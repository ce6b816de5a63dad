// Stand-in for the game server: POST /_ah/spi/<endpoint>.<method> with the client's JSON, answered
// with the account as JSON, or an empty body when it refuses. Accounts live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer {
	static readonly int[] rubyItems = { 10, 50, 100, 240, 480 };
	static readonly Dictionary<string, int> products = new Dictionary<string, int> { { "Ruby10", 10 }, { "Ruby55", 55 }, { "Ruby120", 120 }, { "Ruby400", 400 }, { "Ruby750", 750 } };
	const int TopLevel = 10;

	readonly Dictionary<string, AccountInfo> accounts = new Dictionary<string, AccountInfo>();
	readonly List<byte[]> images = new List<byte[]>();
	readonly HttpListener listener = new HttpListener();
	readonly string url;

	public GameServer(int port) {
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
	}

	public static void Main(string[] args) {
		GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
		server.Start();
		Console.WriteLine("game server on " + server.url);
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}

	public void Start() {
		listener.Start();
		new System.Threading.Thread(() => {
			while(listener.IsListening) {
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch(Exception) { return; }
				byte[] body = new byte[0];
				try {
					lock(accounts) body = Answer(context.Request);
				} catch(Exception e) {
					Console.WriteLine("refused: " + e.Message);
				}
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Stop(); }

	byte[] Answer(HttpListenerRequest request) {
		MemoryStream input = new MemoryStream();
		request.InputStream.CopyTo(input);
		string path = request.Url.AbsolutePath;
		if(path == "/upload") return Encoding.UTF8.GetBytes(Upload(request.ContentType, input.ToArray()));
		if(path.StartsWith("/images/")) return images[int.Parse(path.Substring(8))];
		if(!path.StartsWith("/_ah/spi/")) return new byte[0];
		string method = path.Substring(path.LastIndexOf('.') + 1);
		JObject json = JObject.Parse(Encoding.UTF8.GetString(input.ToArray()));
		object answer = method == "getUploadUrl" ? url + "upload" : Call(method, json);
		Console.WriteLine(method + " " + json.ToString(Formatting.None) + (answer == null ? " refused" : ""));
		if(answer == null) return new byte[0];
		return Encoding.UTF8.GetBytes(answer as string ?? JsonConvert.SerializeObject(answer));
	}

	object Call(string method, JObject json) {
		string id = (string)json["faceBookId"];
		if(method == "loginRequest") return Login(id, (string)json["ids"]);
		if(!accounts.TryGetValue(id ?? "", out AccountInfo account)) return null;
		switch(method) {
		case "recordResult":
			long exp = (long)json["exp"], record = (long)json["record"];
			account.levelUpReward += 100 * ((account.exp + exp) / 1000 - account.exp / 1000);
			account.exp += exp;
			account.coin += (long)json["coin"];
			if(record > account.record) {
				account.record = record;
				account.recordCharecter = (int)json["charecter"];
			}
			return account;
		case "ViewLevelUP":
			account.coin += account.levelUpReward;
			account.levelUpReward = 0;
			return account;
		case "buyRuby":
			int rubies = rubyItems[(int)json["item"]];
			if(account.money < rubies) return null;
			account.money -= rubies;
			account.coin += 100 * rubies;
			return account;
		case "buyItem":
			return BuyItem(account, account.characters[(int)json["character_id"]], (int)json["item"]);
		case "buyCharecter":
			if(account.money < 100) return null;
			account.money -= 100;
			account.characters[(int)json["character_id"]].locked = false;
			return account;
		case "rewardScreenshot":
			if(account.givedTodayScreenshot) return null;
			account.givedTodayScreenshot = true;
			account.coin += 100;
			return account;
		case "rewardReview":
			if(account.writeReview) return null;
			account.writeReview = true;
			account.money += 10;
			return account;
		case "addInviteFriend":
			account.inviteFreinds.Add((string)json["friendName"]);
			account.inviteCount = account.inviteFreinds.Count;
			return account;
		case "requestAndroidReciept":
			return Credit(account, (string)json["mOriginalJson"]?["productId"]);
		case "RequestIOSReceipt":
			return Credit(account, (string)json["receipt"]);
		}
		return null;
	}

	object Login(string id, string ids) {
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		if(!accounts.TryGetValue(id, out AccountInfo account)) {
			account = accounts[id] = new AccountInfo {
				faceBookId = id, money = 100, coin = 1000, inviteFreinds = new List<string>(),
				characters = Enumerable.Range(0, 4).Select(i => new CharacterAttribute { character_id = i, locked = i > 0 }).ToList(),
				feedImageURL = url + "feed.png", feedLinkURL = url + "feed", androidURL = url + "store/android", iosURL = url + "store/ios"
			};
		}
		account.givedTodayBonus = account.LastLoginTime != today;
		if(account.givedTodayBonus) {
			account.coin += 100;
			account.givedTodayScreenshot = false;
		}
		account.LastLoginTime = today;
		Dictionary<string, string> rankers = (ids ?? "").Split('@').Where(f => f != "").Distinct()
			.ToDictionary(f => f, f => accounts.TryGetValue(f, out AccountInfo a) ? a.recordCharecter + "@" + a.record : "0@0");
		string answer = JsonConvert.SerializeObject(new AccountInfoAndRankers { account = account, rankers = new System.Collections.Hashtable(rankers) });
		account.givedTodayBonus = false;
		return answer;
	}

	static object BuyItem(AccountInfo account, CharacterAttribute character, int item) {
		int level = item == 0 ? character.energy : item == 1 ? character.magnetic : item == 2 ? character.shield : character.speed;
		if(level >= TopLevel || account.coin < 100 * level) return null;
		account.coin -= 100 * level;
		if(item == 0) character.energy++;
		else if(item == 1) character.magnetic++;
		else if(item == 2) character.shield++;
		else character.speed++;
		return account;
	}

	static object Credit(AccountInfo account, string receipt) {
		Match product = Regex.Match(receipt ?? "", @"Ruby(10|55|120|400|750)\b");
		if(!product.Success) return null;
		account.money += products[product.Value];
		return account;
	}

	string Upload(string contentType, byte[] body) {
		string boundary = "--" + contentType.Split("boundary=")[1].Trim('"');
		string text = Encoding.Latin1.GetString(body);
		int part = text.IndexOf("name=file");
		if(part < 0) part = text.IndexOf("name=\"file\"");
		if(part < 0) return "";
		int start = text.IndexOf("\r\n\r\n", part) + 4;
		int end = text.IndexOf("\r\n" + boundary, start);
		images.Add(body.Skip(start).Take(end - start).ToArray());
		return url + "images/" + (images.Count - 1);
	}
}
