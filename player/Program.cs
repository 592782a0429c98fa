// The player: builds the Start scene, runs the frame loop at the game's frame rate and plays a person's actions read from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	static readonly BlockingCollection<string> s_Lines = new BlockingCollection<string>();

	// The player's command line: the Application object's debug settings (SetDebugSetting).
	static string[] s_DebugFlags = new string[0];
	// The debug test modes' flags and scenes, in the order Project1App.Start tries them.
	static readonly string[][] s_TestModes = { new[] { "MagicUnitTest", "MagicSystemTest" }, new[] { "AvatarUnitTest", "AvatarSystemTest" },
		new[] { "AStarUnitTest", "AStarSystemTest" }, new[] { "NpcSkillUnitTest", "NpcSkillSystemTest" }, new[] { "DownLoadUnitTest", "DownLoadTest" } };

	static void Main(string[] args)
	{
		s_DebugFlags = args;
		RegisterScenes();
		// A debug test mode is played in its own scene, which holds the Start scene's objects too (as it is opened in the engine's
		// editor); the first mode flag in Project1App.Start's order picks it.
		string first = "Start";
		foreach (string[] mode in s_TestModes)
			if (first == "Start" && Array.IndexOf(args, mode[0]) >= 0) first = mode[1];
		EngineLoop.LoadScene(first);
		new Thread(ReadInput) { IsBackground = true }.Start();
		while (!EngineLoop.QuitRequested)
		{
			if (!s_Lines.TryTake(out string line)) { Frame(); continue; }
			if (!Run(line.Trim())) break;
			Frames(3);
		}
		EngineLoop.Quit();
	}

	public static void RegisterScenes()
	{
		EngineLoop.RegisterScene("Start", BuildStart);
		// The game's other scenes on the way to the lobby; their scene files are not in the repo, so each holds only its camera.
		foreach (string scene in new[] { "Loading", "opening", "story", "Login", "SelectRole" })
			EngineLoop.RegisterScene(scene, () => MainCamera());
		// The lobby: where the hero stands (and faces) under each screen that shows it (LobbySystem.SetupLobby_RolePos).
		EngineLoop.RegisterScene("Lobby", () =>
		{
			MainCamera();
			foreach (string pos in new[] { "RolePos_RoleUI", "RolePos_ItemEnchangeUI", "RolePos_PetUI", "RolePos_HeroPetEnterDungeonUI", "RolePos_FriendPetEnterDungeonUI" })
				new GameObject(pos);
		});
		// A dungeon: its map scene (Dungeon.txt MapName) holds the camera, the player's start marker, the mobs' group (MobPos markers
		// around the middle, a BossPos beyond them) and the boss camera that shows a warned boss's coming (DungeonSystem_BossCamera);
		// the dungeon scene loaded over it holds the move and attack sticks.
		EngineLoop.RegisterScene("Chapter1", () =>
		{
			MainCamera();
			new GameObject("PlayerPos");
			GameObject mobs = new GameObject("MobGroup");
			for (int i = 0; i < 4; i++) Marker(mobs, "MobPos" + i, i % 2 == 0 ? -3 : 3, 3 + i);
			Marker(mobs, "BossPos", 0, 8);
			GameObject boss = Marker(null, "BossCamera", 0, 3);
			boss.tag = "MainCamera";   // it stands in for the hero's camera while it shows
			boss.AddComponent<Camera>();
		});
		EngineLoop.RegisterScene("Dungeon", () =>
		{
			foreach (string stick in new[] { "joystick_move", "joystick_attack" })
			{
				EasyJoystick joystick = new GameObject(stick).AddComponent<EasyJoystick>();
				joystick.zoneRadius = joystick.TouchSize = 100;
			}
		});
		// The PVP arena's map, the same markers.
		EngineLoop.RegisterScene("PVPMap", () => { MainCamera(); new GameObject("PlayerPos"); });
		// The pet arena: its map holds the opening camera's points and each side's pet markers, facing across the middle.
		EngineLoop.RegisterScene("PetPVP", () => { });
		EngineLoop.RegisterScene("PetPVPMap", () =>
		{
			MainCamera();
			GameObject target = new GameObject("CameraTarget");
			Marker(target, "LookAtTarget", 0, 0);
			Marker(target, "CameraOpeningPosPathOrigin", 0, -12);
			Marker(target, "CameraOpeningPosPath0", -6, -10);
			Marker(target, "CameraOpeningPosPath1", 0, -10);
			GameObject mine = new GameObject("MyPetGroup"), theirs = new GameObject("TargetPetGroup");
			for (int i = 0; i < 3; i++)
			{
				Marker(mine, "MyPetPos" + i, -2, i - 1);
				Marker(theirs, "TargetPetPos" + i, 2, i - 1);
			}
		});
		// The debug test modes' scenes (Project1App_DebugSetting's flags), each the Start scene's objects and what the mode finds:
		// the magic test's mobs (Mob1, Mob2, ...), the A* test's floor and the cubes it draws a path with; the NPC skill,
		// avatar and download tests build what they show themselves.
		EngineLoop.RegisterScene("MagicSystemTest", () =>
		{
			BuildStart();
			// A mob as placed in the scene: its body, controller (moving the mob itself) and motor, and the mob model (Mob.txt's)
			// with its animation under it.
			GameObject mob = Marker(null, "Mob1", 0, 4);
			mob.AddComponent<Rigidbody>();
			M_CharacterController controller = mob.AddComponent<M_CharacterController>();
			controller.m_Character = mob;
			controller.m_Motor = mob.AddComponent<M_MovementMotor>();
			GameObject model = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Assetbundles/Monster/mob_dummy"));
			model.transform.SetParent(mob.transform, false);
			controller.m_Animation = model.AddComponent<M_MobAnimation>();
		});
		EngineLoop.RegisterScene("AStarSystemTest", () =>
		{
			BuildStart();
			new GameObject("Floor");
			foreach (string cube in new[] { "CubeWall", "CubeStar", "CubeEnd", "CubePath" }) Marker(null, cube, 0, -10);
		});
		foreach (string scene in new[] { "NpcSkillSystemTest", "AvatarSystemTest", "DownLoadTest" })
			EngineLoop.RegisterScene(scene, BuildStart);
	}

	static GameObject Marker(GameObject parent, string name, float x, float z)
	{
		GameObject marker = new GameObject(name);
		if (parent != null) marker.transform.SetParent(parent.transform, false);
		marker.transform.position = new Vector3(x, 0, z);
		return marker;
	}

	// The Start scene: the application object with its debug settings, the main camera, and the NGUI root with its camera and
	// the HUD root that the sprites' overhead displays go under.
	static void BuildStart()
	{
		MainCamera();
		GameObject app = new GameObject("Application");
		Project1App_DebugSetting debug = app.AddComponent<Project1App_DebugSetting>();
		// As the inspector keeps them: an empty list, the avatar test's hero, and the NPC skill test's mob and skill (Hero.txt, Mob.txt, WeaponSkill.txt).
		debug.MagicSetting.AddWeaponSkillIDs = new int[0];
		debug.AvatarSetting.HeroID = 1;
		debug.NpcSkillSetting.MobDBID = 1;
		debug.NpcSkillSetting.SkillID = 501;
		foreach (string flag in s_DebugFlags) SetDebugSetting(debug, flag);
		app.AddComponent<Project1App>();
		GameObject root = new GameObject("UI Root (2D)");
		root.AddComponent<UIRoot>();
		GameObject camera = new GameObject("Camera");
		camera.transform.SetParent(root.transform, false);
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		GameObject hud = new GameObject("HUD");
		hud.transform.SetParent(root.transform, false);
		hud.AddComponent<HUDRoot>();
	}

	/// <summary>
	/// Sets the debug setting a flag names, as the engine's inspector would: "MagicUnitTest" or "HudSetting.ShowRoleAttr" turns a
	/// switch on, "Name=value" (e.g. "NpcSkillSetting.MobDBID=1", "MagicSetting.AddWeaponSkillIDs=1,2") sets a value.
	/// </summary>
	public static void SetDebugSetting(Project1App_DebugSetting debug, string flag)
	{
		int eq = flag.IndexOf('=');
		string[] names = (eq < 0 ? flag : flag.Substring(0, eq)).Split('.');
		string value = eq < 0 ? "true" : flag.Substring(eq + 1);
		object target = debug;
		System.Reflection.FieldInfo field = null;
		for (int i = 0; i < names.Length && target != null; i++)
		{
			if (field != null) target = field.GetValue(target);
			field = target == null ? null : target.GetType().GetField(names[i]);
			if (field == null) { Console.WriteLine("player: no debug setting " + flag); return; }
		}
		Type t = field.FieldType;
		IFormatProvider inv = System.Globalization.CultureInfo.InvariantCulture;
		try
		{
			if (t.IsArray)
			{
				string[] parts = value.Split(',', StringSplitOptions.RemoveEmptyEntries);
				Array a = Array.CreateInstance(t.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) a.SetValue(Convert.ChangeType(parts[i], t.GetElementType(), inv), i);
				field.SetValue(target, a);
			}
			else field.SetValue(target, Convert.ChangeType(value, t, inv));
		}
		catch (FormatException) { Console.WriteLine("player: not a " + t.Name + ": " + flag); }
	}

	static void MainCamera()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
	}

	// End of input counts as quit.
	static void ReadInput()
	{
		string line;
		while ((line = Console.ReadLine()) != null) s_Lines.Add(line);
		s_Lines.Add("quit");
	}

	static readonly Stopwatch s_Clock = Stopwatch.StartNew();
	static UIInput s_Selected;

	// One frame at the game's frame rate (30 until the game sets it), waiting out the rest of the frame's time.
	static void Frame()
	{
		float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
		s_Clock.Restart();
		EngineLoop.RunFrame(dt);
		int left = (int)(dt * 1000) - (int)s_Clock.ElapsedMilliseconds;
		if (left > 0) Thread.Sleep(left);
	}

	static void Frames(int count) { for (int i = 0; i < count && !EngineLoop.QuitRequested; i++) Frame(); }

	// A path names an object from its scene root, names joined by '/'; among active siblings of one name, "Name#n" names the
	// n-th (the first needs no number), as `ui` prints them.
	public static GameObject Find(string path)
	{
		if (path.Length == 0) return null;
		if (!path.Contains("#")) return GameObject.Find(path);
		string[] parts = path.Trim('/').Split('/');
		GameObject root = GameObject.Find(parts[0]);
		Transform found = root != null && root.transform.parent == null ? Find(root.transform, parts, 1) : null;
		return found != null ? found.gameObject : null;
	}

	// Without a number the path goes on through whichever active sibling of that name leads to the rest, as GameObject.Find does.
	static Transform Find(Transform t, string[] parts, int i)
	{
		if (i == parts.Length) return t;
		string name = parts[i];
		int nth = 0, mark = name.LastIndexOf('#');
		if (mark > 0 && int.TryParse(name.Substring(mark + 1), out nth)) name = name.Substring(0, mark);
		int seen = 0;
		foreach (Transform child in t)
		{
			if (child.name != name || !child.gameObject.activeSelf || nth > 0 && ++seen != nth) continue;
			Transform found = Find(child, parts, i + 1);
			if (found != null || nth > 0) return found;
		}
		return null;
	}

	static bool Run(string line)
	{
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string args = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (cmd)
		{
		case "": break;
		case "quit": return false;
		case "ui": PrintUI(); break;
		case "wait":
			if (float.TryParse(args, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
				for (float t = 0; t < seconds && !EngineLoop.QuitRequested; t += Time.unscaledDeltaTime) Frame();
			else Console.WriteLine("wait: not a number of seconds: " + args);
			break;
		case "key":
			if (Enum.TryParse(args, out KeyCode key)) { Input.SetKeyDown(key); Frame(); Input.SetKeyUp(key); }
			else Console.WriteLine("key: no KeyCode " + args);
			break;
		case "click":
			GameObject go = Find(args);
			if (go != null) UICamera.Click(go);
			else Console.WriteLine("click: no active object " + args);
			break;
		case "press":
		case "release":
			// A touch held down on the object until its release, which lifts it (and clicks the object, as a touch does).
			GameObject held = Find(args);
			if (held != null) UICamera.Press(held, cmd == "press");
			else Console.WriteLine(cmd + ": no active object " + args);
			break;
		case "mouse":
			// A mouse button (0 left, 1 right, 2 middle) pressed in one frame and released in the next.
			if (int.TryParse(args, out int button) && button >= 0 && button <= 2) { Input.SetMouseButtonDown(button); Frame(); Input.SetMouseButtonUp(button); }
			else Console.WriteLine("mouse: no mouse button " + args);
			break;
		case "drag":
			// The last two arguments are the drag's delta; the rest is the path.
			string[] d = args.Split(' ');
			GameObject dragged = d.Length >= 3 ? Find(string.Join(" ", d, 0, d.Length - 2)) : null;
			if (dragged != null && float.TryParse(d[d.Length - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float dx)
				&& float.TryParse(d[d.Length - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float dy))
				UICamera.Drag(dragged, new Vector2(dx, dy));
			else Console.WriteLine("drag: no active object or no delta in " + args);
			break;
		case "type":
			// The path is the shortest leading part of the arguments that names an active UIInput; the rest is the text.
			UIInput input = null;
			string text = "";
			for (int i = 0; i <= args.Length && input == null; i++)
				if (i == args.Length || args[i] == ' ')
				{
					GameObject target = Find(args.Substring(0, i));
					input = target != null ? target.GetComponent<UIInput>() : null;
					if (input != null) text = i < args.Length ? args.Substring(i + 1) : "";
				}
			// Typing into a field selects it, as a touch on it does (the one selected before is let go), then Enter submits.
			if (input != null) { if (s_Selected != null) s_Selected.selected = false; s_Selected = input; input.selected = true; input.text = text; input.Submit(); }
			else Console.WriteLine("type: no active UIInput at the start of " + args);
			break;
		default: Console.WriteLine("commands: click <path> | press <path> | release <path> | drag <path> <dx> <dy> | type <path> <text> | key <KeyCode> | mouse <button> | wait <seconds> | ui | quit"); break;
		}
		return true;
	}

	// Every active object under the UI root: its path, its label text, its sprite's picture (<name>), and whether it is a button, a
	// check box (on or off), an input (with its text) or a bar (a slider, with its filled part, 0 to 1).
	public static void PrintUI()
	{
		GameObject root = GameObject.Find("UI Root (2D)");
		if (root == null) Console.WriteLine("ui: no UI Root (2D)");
		else PrintUI(root.transform, root.name);
		// The scene's sticks sit outside the UI root; a drag on one deflects it.
		foreach (EasyJoystick stick in UnityEngine.Object.FindObjectsOfType<EasyJoystick>())
			Console.WriteLine("ui: " + stick.name + " [stick" + (stick.enable ? "" : ", off") + "]");
	}

	static void PrintUI(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy) return;
		UILabel label = t.GetComponent<UILabel>();
		UIInput input = t.GetComponent<UIInput>();
		UISprite sprite = t.GetComponent<UISprite>();
		UIToggle toggle = t.GetComponent<UIToggle>();
		UISlider bar = t.GetComponent<UISlider>();
		Console.WriteLine("ui: " + path + (label != null ? " \"" + label.text.Replace("\n", "\\n") + "\"" : "")
			+ (sprite != null && !string.IsNullOrEmpty(sprite.spriteName) ? " <" + sprite.spriteName + ">" : "")
			+ (t.GetComponent<UIButton>() != null ? " [button]" : "") + (toggle != null ? (toggle.isChecked ? " [on]" : " [off]") : "")
			+ (input != null ? " [input \"" + input.text + "\"]" : "")
			+ (bar != null ? " [bar " + bar.sliderValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "]" : ""));
		Dictionary<string, int> seen = new Dictionary<string, int>();
		foreach (Transform child in t)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			seen[child.name] = seen.TryGetValue(child.name, out int n) ? n + 1 : 1;
			PrintUI(child, path + "/" + child.name + (seen[child.name] > 1 ? "#" + seen[child.name] : ""));
		}
	}
}
