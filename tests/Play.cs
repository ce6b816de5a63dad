// Test helper: a fresh scene and game server for each test, driven by the example's typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable {
	static int port = 18000 + Environment.ProcessId % 2000;
	public readonly GameServer server;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Play(bool cachedSession = false, bool serverUp = true) {
		port++;
		if(serverUp) {
			server = new GameServer(port);
			server.Start();
		}
		Environment.SetEnvironmentVariable("SERVER_URL", "http://127.0.0.1:" + port + "/");
		string data = Path.Combine(AppContext.BaseDirectory, "facebook-cached.json");
		File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "facebook.json")).Replace("\"cachedSession\": false", "\"cachedSession\": true"));
		Environment.SetEnvironmentVariable("FB_DATA", cachedSession ? data : null);
		Host.Reset();
		PlayerPrefs.DeleteAll();
		FB.Logout();
		UIEvent_Login.guestLogin = false;
		Console.SetOut(output);
		Scene.Build();
	}

	public string Output { get { return output.ToString(); } }

	public void Run(params string[] commands) {
		foreach(string command in commands) Program.Run(command);
	}

	public void Login() {
		Run("wait 5", "click facebookButton", "wait 0.5");
	}

	// Plays as a guest from the login screen into a run.
	public CharacterControl GuestRun(bool tutorialSeen = true) {
		if(tutorialSeen) PlayerPrefs.SetInt("tutorial", 1);
		Run("wait 5", "click guestButton", "click yesButton");
		return Find<CharacterControl>();
	}

	// Runs frames until the condition holds (at most a few minutes of game time).
	public void Until(Func<bool> condition) {
		for(int i = 0; i < 20000 && !condition(); i++) Host.Frame();
		Assert.True(condition());
	}

	public int Count(string text) {
		return Output.Split(text).Length - 1;
	}

	public static T Find<T>() where T : Component {
		return Host.Objects.Select(g => g.GetComponent<T>()).LastOrDefault(c => c != null);
	}

	public static GameObject Named(string name) {
		return Host.Objects.LastOrDefault(g => g.name == name);
	}

	// The character model shown in the lobby, or null while a window hides it.
	public static GameObject Model() {
		return Host.Objects.FirstOrDefault(g => g.name.StartsWith("characterModel") && g.activeSelf);
	}

	public static bool ModelShown() {
		return Model() != null;
	}

	public static string Text(string name) {
		return Named(name).GetComponent<UILabel>().text;
	}

	public void Dispose() {
		Console.SetOut(console);
		if(server != null) server.Stop();
	}
}
