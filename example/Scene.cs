// What the engine's scene and prefabs held, built with blank placeholders for the art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene {
	/// <summary>
	/// Array lengths by field name, looked up by Blank with the exact field name. Any array field
	/// not listed gets 2 elements.
	/// </summary>
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int> {
		{ "items", 5 }, { "step", 4 }, { "checkMissionGameObject", 4 }, { "characterTexutres", 4 }, { "animals", 4 }, { "hit", 3 },
		{ "sfx_kick", 3 }, { "characterModel", 4 }, { "characterButton", 4 }, { "upgradeButton", 4 }, { "statLabel", 4 }
	};

	/// <summary>
	/// Builds the UI root first, then the managers, the camera rig and the game manager. Each Fill
	/// runs right after its AddComponent, so the lines after it can use the objects it made.
	/// </summary>
	public static void Build() {
		GameObject ui = new GameObject("UI Root");
		ui.AddComponent<UIRoot>();
		GameObject popup = Child(ui.transform, "Camera_GUI_Popup");
		Child(ui.transform, "Camera_GUI");
		GameObject warning = Child(Child(ui.transform, "Camera_GUI_Warning").transform, "WarningPanel");
		warning.tag = "Warning";
		warning.AddComponent<UIPanel>().alpha = 0;
		ui.AddComponent<NGUIManager>().popupTransform = popup.transform;
		UIFactory factory = ui.AddComponent<UIFactory>();
		factory.root = ui.transform;
		// Fill walks the factory's public fields, so factory.lobbyUI and its characterModel array
		// exist only after this call.
		Fill(ui.transform, factory);
		// With the lengths table there are 4 models. Each gets a 2-second Idle clip and a
		// LobbyAnimation.
		foreach(GameObject model in factory.lobbyUI.characterModel) {
			model.AddComponent<Animation>().clip = new AnimationClip("Idle", 2f);
			model.AddComponent<LobbyAnimation>();
		}

		ApplicationManager application = new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
		// SERVER_URL, when set, replaces the local default.
		application.testServerURL = Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://127.0.0.1:8080/";

		CharacterManager characters = new GameObject("CharacterManager").AddComponent<CharacterManager>();
		// level[i] is i * 1000 for 200 entries: 0, 1000, 2000 … 199000.
		characters.level = Enumerable.Range(0, 200).Select(i => i * 1000).ToArray();
		// Ten rows for l = 1 to 10, with row 0 holding l = 1. For example, l = 3 gives energy 120,
		// magnet 6.0, defence 0.06, speed 4, and 300 coin for each stat.
		characters.upgradeStatus = Enumerable.Range(1, 10).Select(l => new CharacterUpgradeStatus {
			energy = 90 + 10 * l, energy_coin = 100 * l, magnet = 4.5f + 0.5f * l, magnet_coin = 100 * l,
			defence = 0.03f * (l - 1), defence_coin = 100 * l, speed = 2 * (l - 1), speed_coin = 100 * l }).ToArray();
		// Four characters with ids 0 to 3; only character 0 starts unlocked.
		characters.characterAttribute = Enumerable.Range(0, 4).Select(i => new CharacterAttribute { character_id = i, locked = i > 0 }).ToArray();
		// The account starts with empty friend and character lists rather than null.
		characters.info = new AccountInfo { inviteFreinds = new List<string>(), characters = new List<CharacterAttribute>() };

		GameObject sound = new GameObject("SoundManager");
		// Fill gives SoundManager's null public fields blanks; AudioClip fields become clips named
		// after the field.
		Fill(sound.transform, sound.AddComponent<SoundManager>());

		FXManager fx = new GameObject("FXManager").AddComponent<FXManager>();
		fx.inGame = new FXManager.InGame();
		// The InGame blanks go under a separate FX object. The next two lines read aura and power,
		// which this Fill must have made.
		Fill(new GameObject("FX", true).transform, fx.inGame);
		fx.inGame.aura.tag = "Aura";
		fx.inGame.power.tag = "Power";

		new GameObject("AndroidManager").AddComponent<AndroidManager>();

		GameObject rig = new GameObject("CameraRig");
		rig.AddComponent<Follow2DCharacter>();
		rig.AddComponent<ShakeCamera>();
		GameObject camera = Child(rig.transform, "Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 13.5f;
		new GameObject("FxRoot").tag = "Fx";

		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		game.backgroundCameras = new[] { new GameObject("BackgroundCamera0").AddComponent<Camera>(), new GameObject("BackgroundCamera1").AddComponent<Camera>() };
		// Four character templates, one for each index 0 to 3, matching the four
		// CharacterAttribute entries; StartGame clones characters[index].
		game.characters = Enumerable.Range(0, 4).Select(Character).ToArray();
		game.course = Course();
	}

	static GameObject Child(Transform parent, string name) {
		GameObject child = new GameObject(name);
		// With worldPositionStays false, the child keeps a zero local position under its parent.
		child.transform.SetParent(parent, false);
		return child;
	}

	/// <summary>
	/// Layer defaults to 0; the course colliders pass LayerMask.NameToLayer values.
	/// </summary>
	static T Add<T>(Transform parent, string name, int layer = 0) where T : Component {
		GameObject child = Child(parent, name);
		child.layer = layer;
		return child.AddComponent<T>();
	}

	// Gives each empty public field of target a blank child named after it (items[2] in an array),
	// or a template of its own for the game's components.
	static void Fill(Transform at, object target) {
		// Only public instance fields that hold null are filled, so fields already set keep their
		// values. Value-type fields are never null and are skipped, and a null from Blank leaves
		// the field as it was.
		foreach(FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if(f.GetValue(target) == null && Blank(at, f.Name, f.FieldType) is object value) f.SetValue(target, value);
		}
	}

	static object Blank(Transform at, string name, Type type) {
		if(type.IsArray) {
			// Array elements are named after the field with an index, e.g. items[0] to items[4].
			// Each element is made by the same rules as a single field.
			Array array = Array.CreateInstance(type.GetElementType(), lengths.TryGetValue(name, out int n) ? n : 2);
			for(int i = 0; i < array.Length; i++) array.SetValue(Blank(at, name + "[" + i + "]", type.GetElementType()), i);
			return array;
		}
		if(type == typeof(GameObject)) {
			GameObject child = Child(at, name);
			if(name == "rankingBoard") child.AddComponent<UIPanel>();
			return child;
		}
		if(type == typeof(Transform)) return Child(at, name).transform;
		// A 1 by 1 texture named after the field.
		if(type == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
		if(type == typeof(AudioClip)) return new AudioClip(name);
		// A UIDragScrollView field becomes a friend row: a separate object holding a filled
		// UIEvent_FriendItem, plus the UIDragScrollView that is returned.
		if(type == typeof(UIDragScrollView)) {
			GameObject row = new GameObject(name, true);
			Fill(row.transform, row.AddComponent<UIEvent_FriendItem>());
			return row.AddComponent<UIDragScrollView>();
		}
		// Components from the game's own assembly get a separate object and are filled
		// recursively, so their own fields get blanks too. MyUIButtonMessage is excluded and falls
		// to the next case as a plain child.
		if(type.IsSubclassOf(typeof(Component)) && type.Assembly == typeof(UIFactory).Assembly && type != typeof(MyUIButtonMessage)) {
			Component made = new GameObject(name, true).AddComponent(type);
			Fill(made.transform, made);
			return made;
		}
		// Other components go on a child of at. A field whose name starts with goldLabel sits one
		// level deeper under a new child named gold, and each such field gets its own gold child.
		if(type.IsSubclassOf(typeof(Component))) {
			if(name.StartsWith("goldLabel")) at = Child(at, "gold").transform;
			Component made = Child(at, name).AddComponent(type);
			// A slider gets a Foreground UISprite child as its foregroundWidget.
			if(made is UISlider slider) slider.foregroundWidget = Add<UISprite>(made.transform, "Foreground");
			return made;
		}
		// Plain classes from the game's assembly are constructed, and their children go under the
		// same at.
		if(type.IsClass && type.Assembly == typeof(UIFactory).Assembly) {
			object made = Activator.CreateInstance(type);
			Fill(at, made);
			return made;
		}
		// Anything else, such as a string, stays null, and Fill leaves the field untouched.
		return null;
	}

	/// <summary>
	/// The box is 1 by 2 with its center 1 up, so it spans local y 0 to 2: its bottom sits at the
	/// character's origin.
	/// </summary>
	static CharacterControl Character(int index) {
		GameObject character = new GameObject("Character" + index, true);
		character.transform.position = new Vector3(0, -3, 0);
		character.AddComponent<Rigidbody2D>().gravityScale = 3;
		BoxCollider2D box = character.AddComponent<BoxCollider2D>();
		box.center = new Vector2(0, 1);
		box.size = new Vector2(1, 2);
		CharacterControl control = character.AddComponent<CharacterControl>();
		Animator anim = Add<Animator>(character.transform, "model");
		// MovementBehavior and CollideBehavior are not added here; they must be present once
		// CharacterControl is added, or these lines throw NullReferenceException.
		control.movementBehavior = character.GetComponent<MovementBehavior>();
		control.movementBehavior.anim = anim;
		character.GetComponent<CollideBehavior>().anim = anim;
		// groundCheck sits 0.2 below the origin, just under the box's bottom edge.
		control.movementBehavior.groundCheck = Child(character.transform, "groundCheck").transform;
		control.movementBehavior.groundCheck.localPosition = new Vector3(0, -0.2f, 0);
		control.beforeShader = new Shader("Body");
		control.afterShader = new Shader("Blink");
		control.bodyRenderer = new[] { Add<SkinnedMeshRenderer>(anim.transform, "body") };
		control.headRenderer = new[] { Add<MeshRenderer>(anim.transform, "head") };
		return control;
	}

	// A long ground (its top at y -6) with coins, one item of each type and a few obstacles.
	static GameObject Course() {
		GameObject course = new GameObject("Course", true);
		// The ground is centered at x 2480 and y -10, 5000 by 8, so it spans x -20 to 4980 and y
		// -14 to -6.
		BoxCollider2D ground = Add<BoxCollider2D>(course.transform, "Ground", LayerMask.NameToLayer("Ground"));
		ground.transform.localPosition = new Vector3(2480, -10, 0);
		ground.size = new Vector2(5000, 8);
		// Each obstacle box spans its y to y + 2, so at y -6 it stands on the ground. The one at x
		// 700 is at y 0 and floats 6 above it.
		foreach(int x in new[] { 60, 420, 700, 900, 1500, 2200 }) {
			BoxCollider2D box = Add<BoxCollider2D>(course.transform, "Obstacle", LayerMask.NameToLayer("Collision"));
			box.transform.localPosition = new Vector3(x, x == 700 ? 0 : -6, 0);
			box.center = new Vector2(0, 1);
			box.size = new Vector2(1, 2);
			box.isTrigger = true;
			box.gameObject.AddComponent<Obstacle>().damage = 20;
		}
		// Items sit at y -5. The coin rows are x 110 to 150 (9 coins), x 200 to 260 at y 2 (7
		// coins) and x 600 to 3000 (49 coins).
		Item(course, ItemType.AbsoulteHealth, 10, 90, -5);
		Item(course, ItemType.PercentHealth, 20, 100, -5);
		for(int x = 110; x <= 150; x += 5) Item(course, ItemType.GetMoney, 10, x, -5);
		Item(course, ItemType.Magnet, 5, 180, -5);
		for(int x = 200; x <= 260; x += 10) Item(course, ItemType.GetMoney, 10, x, 2);
		Item(course, ItemType.PowerUp, 200, 320, -5);
		for(int x = 600; x <= 3000; x += 50) Item(course, ItemType.GetMoney, 10, x, -5);
		MeshRenderer background = Add<MeshRenderer>(course.transform, "Background");
		background.gameObject.AddComponent<ScrollBackground>().speed = 0.1f;
		return course;
	}

	/// <summary>
	/// Each item is a trigger at (x, y) named after its type, with a 16 by 16 trigger child on the
	/// Magnet layer that holds MagnetRange.
	/// </summary>
	static void Item(GameObject course, ItemType type, int amount, float x, float y) {
		BoxCollider2D box = Add<BoxCollider2D>(course.transform, type.ToString());
		box.transform.localPosition = new Vector3(x, y, 0);
		box.isTrigger = true;
		Item item = box.gameObject.AddComponent<Item>();
		item.type = type;
		item.amount = amount;
		BoxCollider2D range = Add<BoxCollider2D>(box.transform, "MagnetRange", LayerMask.NameToLayer("Magnet"));
		range.size = new Vector2(16, 16);
		range.isTrigger = true;
		range.gameObject.AddComponent<MagnetRange>();
	}
}
