// The engine's part: builds the scene, then runs the frame loop on typed commands.
using System;
using System.Linq;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Reads and runs one command per line until input runs out or Host.quit turns true.
	/// </summary>
	public static void Main() {
		Scene.Build();
		string line;
		while(!Host.quit && (line = Console.ReadLine()) != null) Run(line);
	}

	public static void Run(string line) {
		// The line splits into at most two parts, so a name may hold spaces: "click UI Root" gives
		// ["click", "UI Root"]. An empty line gives [""], which the "" case skips.
		string[] words = line.Trim().Split(' ', 2);
		switch(words[0]) {
		// The seconds parse with the invariant culture, so "wait 0.5" reads the same on any
		// locale.
		case "wait": Host.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
		case "tap": Host.Tap(); break;
		case "key": if(words.Length > 1 && words[1] == "escape") Host.Escape(); break;
		case "click":
			GameObject target = GameObject.Find(words[1]);
			if(target == null) Console.WriteLine("nothing named " + words[1]);
			else Host.Click(target);
			break;
		case "background":
		case "foreground":
			// Each object gets OnApplicationPause with true for background and false for
			// foreground. The loop walks a copy, so objects added or removed by a handler do not
			// disturb it. One frame then runs.
			foreach(GameObject g in Host.Objects.ToList()) g.SendMessage("OnApplicationPause", words[0] == "background");
			Host.Frame();
			break;
		case "show": Console.Write(Show()); break;
		case "quit": Application.Quit(); break;
		case "": break;
		default: Console.WriteLine("commands: wait S, tap, click NAME, key escape, background, foreground, show, quit"); break;
		}
	}

	// The live UI: each active object under a UIRoot or holding NGUI widgets, by depth.
	public static string Show() {
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		// Printing starts from each object without a parent, in Host.Objects order.
		foreach(GameObject root in Host.Objects.Where(g => g.transform.parent == null).ToList()) Show(root, 0, false, text);
		return text.ToString();
	}

	/// <summary>
	/// Prints g and its children, indented two spaces per level. Once underRoot is true, it stays
	/// true for the whole subtree.
	/// </summary>
	static void Show(GameObject g, int depth, bool underRoot, System.Text.StringBuilder text) {
		if(!g.activeSelf) return;
		underRoot |= g.GetComponent<UIRoot>() != null;
		// Outside a UIRoot, a subtree is skipped when none of its MonoBehaviours is a type from
		// UIRoot's assembly with no namespace.
		if(!underRoot && g.GetComponentsInChildren<MonoBehaviour>().All(c => c.GetType().Assembly != typeof(UIRoot).Assembly || c.GetType().Namespace != null)) return;
		string line = new string(' ', depth * 2) + g.name;
		UILabel label = g.GetComponent<UILabel>();
		UISlider slider = g.GetComponent<UISlider>();
		UITexture texture = g.GetComponent<UITexture>();
		UIPanel panel = g.GetComponent<UIPanel>();
		// A disabled label's text is left off. A slider shows two decimals (0.5 as 0.50), and a
		// texture shows its name, or [] when it has none.
		if(label != null && label.enabled) line += " \"" + label.text + "\"";
		if(slider != null) line += " = " + slider.value.ToString("0.00");
		if(texture != null) line += " [" + (texture.mainTexture == null ? "" : texture.mainTexture.name) + "]";
		if(panel != null) line += " alpha " + panel.alpha.ToString("0.00");
		text.AppendLine(line);
		for(int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, depth + 1, underRoot, text);
	}
}
