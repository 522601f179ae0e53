// The host example's loop: plays Unity's part, running frames and turning typed lines into the input and messages the engine would deliver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scene.Build();
		string line;
		while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit")
			if (line.Trim().Length > 0) System.Console.WriteLine(Commands.Run(line));
	}
}

public static class Commands
{
	const float FrameTime = 1f / 60f;
	static readonly string[] states = { "LobbyIn", "LobbyOut", "LevelFinishHide", "LevelFinishIn", "LevelFinishInWait", "LevelFinishOut", "GameOverIn" };
	// Pairs whose colliders touch: each physics step reports OnTrigger/OnCollisionStay2D for them.
	static readonly List<(GameObject a, GameObject b)> touching = new List<(GameObject, GameObject)>();
	static readonly HashSet<(GameObject, GameObject)> landed = new HashSet<(GameObject, GameObject)>();

	public static string Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string cmd = w.Length > 0 ? w[0] : "", refused = null;
		switch (cmd + "/" + w.Length)
		{
			case "frames/2" when int.TryParse(w[1], out int n) && n >= 0:
				for (int i = 0; i < n; i++) Step();
				break;
			case "key/2":
			case "release/2":
				if (!Enum.TryParse(w[1], out KeyCode key) || !Enum.IsDefined(key) || char.IsDigit(w[1][0])) return "unknown key: " + w[1];
				Input.SetKey(key, cmd == "key");
				break;
			case "mouse/3" when Num(w[1], out float x) && Num(w[2], out float y):
				Input.mousePosition = new Vector3(x, y, 0f);
				Input.SetKey(KeyCode.Mouse0, true);
				break;
			case "mouseup/1":
				Input.SetKey(KeyCode.Mouse0, false);
				break;
			case "quit/1":
				break;
			case "click/2":
				refused = Click(w[1]);
				break;
			case "event/3":
				refused = Event(w[1], w[2]);
				break;
			case "enter/3":
			case "stay/3":
			case "exit/3":
				refused = Touch(cmd, w[1], w[2]);
				break;
			default:
				return "unknown command: " + line.Trim();
		}
		return refused ?? Status();
	}

	static bool Num(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);

	// A tap reaches a button only when it is active, enabled and interactable.
	static string Click(string name)
	{
		GameObject g = Find(name);
		Button b = g != null ? g.GetComponent<Button>() : null;
		if (b == null) return g == null ? "no object named " + name : name + " has no Button";
		if (!g.activeInHierarchy || !b.enabled || !b.interactable) return name + " is not " + (!g.activeInHierarchy ? "active" : !b.enabled ? "enabled" : "interactable");
		b.onClick.Invoke();
		return null;
	}

	// An animation event: only on an active object, and only to a method some script there declares.
	static string Event(string name, string method)
	{
		GameObject g = Find(name);
		if (g == null || !g.activeInHierarchy) return g == null ? "no object named " + name : name + " is not active";
		bool found = false;
		foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					found |= m.Name == method;
		if (!found) return name + " has no receiver for " + method;
		g.SendMessage(method);
		return null;
	}

	// enter keeps the pair touching (Stay every physics step) until exit.
	static string Touch(string cmd, string nameA, string nameB)
	{
		GameObject a = Find(nameA), b = Find(nameB);
		if (a == null || b == null) return "no object named " + (a == null ? nameA : nameB);
		if (cmd == "enter" && !touching.Contains((a, b)) && !touching.Contains((b, a))) touching.Add((a, b));
		if (cmd == "exit") touching.RemoveAll(p => p.a == a && p.b == b || p.a == b && p.b == a);
		Contact(a, b, cmd == "enter" ? "Enter" : cmd == "stay" ? "Stay" : "Exit");
		return null;
	}

	// One frame, then the physics step that the next frame's scripts see: Stay for every touching pair, after a Start has run.
	// A player (any TestCtrl) is spawned standing on its level's Floor: the first step after it appears reports Enter, then Stay each step.
	static void Step()
	{
		EngineHost.Frame(FrameTime);
		touching.RemoveAll(p => p.a == null || p.b == null);
		foreach (var p in touching.ToArray()) Contact(p.a, p.b, "Stay");
		landed.RemoveWhere(p => p.Item1 == null || p.Item2 == null);
		Level level = LevelMgr.levelMgr != null ? LevelMgr.levelMgr.curLevel : null;
		Transform floorAt = level != null ? level.transform.Find("Floor") : null;
		GameObject floor = floorAt != null ? floorAt.gameObject : null;
		if (floor != null)
			foreach (TestCtrl c in UnityEngine.Object.FindObjectsOfType<TestCtrl>())
				if (landed.Add((c.gameObject, floor)))
				{
					touching.Add((c.gameObject, floor));
					Contact(c.gameObject, floor, "Enter");
				}
	}

	// Each collider of A against each of B: a trigger in the pair gives OnTrigger*2D, two solid ones OnCollision*2D, to both objects.
	static void Contact(GameObject a, GameObject b, string kind)
	{
		foreach (Collider2D ca in Colliders(a, new List<Collider2D>()))
			foreach (Collider2D cb in Colliders(b, new List<Collider2D>()))
			{
				if (!ca.isActiveAndEnabled || !cb.isActiveAndEnabled) continue;
				if (ca.isTrigger || cb.isTrigger)
				{
					ca.gameObject.SendMessage("OnTrigger" + kind + "2D", cb);
					cb.gameObject.SendMessage("OnTrigger" + kind + "2D", ca);
				}
				else
				{
					ca.gameObject.SendMessage("OnCollision" + kind + "2D", new Collision2D(cb));
					cb.gameObject.SendMessage("OnCollision" + kind + "2D", new Collision2D(ca));
				}
			}
	}

	// An object's colliders and its children's, down to (not into) a child with a body of its own.
	static List<Collider2D> Colliders(GameObject g, List<Collider2D> list)
	{
		if (!g.activeInHierarchy) return list;
		list.AddRange(g.GetComponents<Collider2D>());
		foreach (Transform c in g.transform)
			if (c.GetComponent<Rigidbody2D>() == null) Colliders(c.gameObject, list);
		return list;
	}

	// An object by name (the first found, inactive ones under active roots too) or by path from a root; `player` is the main player.
	public static GameObject Find(string name)
	{
		if (name == "player") return PlayerMgr.plyMgr != null && PlayerMgr.plyMgr.mainPlayer != null ? PlayerMgr.plyMgr.mainPlayer.gameObject : null;
		int slash = name.IndexOf('/');
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (root.parent != null) continue;
			Transform t = slash < 0 ? Search(root, name) : root.gameObject.name == name.Substring(0, slash) ? root.Find(name.Substring(slash + 1)) : null;
			if (t != null) return t.gameObject;
		}
		return null;
	}

	static Transform Search(Transform t, string name)
	{
		if (t.gameObject.name == name) return t;
		foreach (Transform c in t)
		{
			Transform found = Search(c, name);
			if (found != null) return found;
		}
		return null;
	}

	// frame, time, level, animator states, HUD, dialog, main player, and the finish buttons that take a tap.
	static string Status()
	{
		Level level = LevelMgr.levelMgr != null ? LevelMgr.levelMgr.curLevel : null;
		TestCtrl p = PlayerMgr.plyMgr != null ? PlayerMgr.plyMgr.mainPlayer : null;
		GameObject panel = Find("Canvas/UI/Dialog0");
		Dialog d = panel != null && panel.activeInHierarchy ? panel.GetComponent<Dialog>() : null;
		var ready = new List<string>();
		foreach (string b in new[] { "Next", "Retry", "Done" })
			if (Find("Canvas/LevelFinish/" + b) is GameObject g && g.GetComponent<Button>().interactable) ready.Add(b);
		return string.Format(CultureInfo.InvariantCulture, "frame {0} t={1:F2} | level {2} | lobby {3} finish {4} | goals {5} stars {6} time {7}{8}{9} | buttons {10}",
			Time.frameCount, Time.time, level != null ? level.gameObject.name : "-", State("Canvas/Lobby"), State("Canvas/LevelFinish"),
			Text("Canvas/HUD/GoalScore"), Text("Canvas/HUD/StarBar/StarScore"), Text("Canvas/HUD/Timer"),
			d != null && d.dialog.alphaTarget > 0f ? $" | dialog \"{d.talker.text}: {d.dialog.text}\"" : "",
			p != null ? $" | player {p.transform.position} vel {p.GetVelocity()} touch={p.touch} inWater={p.inWater}" : "",
			ready.Count > 0 ? string.Join(",", ready) : "none");
	}

	// The stand-in's AnimatorStateInfo has no name to read back, so the host tests the states its controllers hold.
	static string State(string path)
	{
		GameObject g = Find(path);
		Animator anim = g != null ? g.GetComponent<Animator>() : null;
		if (anim == null) return "-";
		AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
		foreach (string st in states) if (info.IsName(st)) return st;
		return "-";
	}

	static string Text(string path)
	{
		GameObject g = Find(path);
		Text t = g != null ? g.GetComponent<Text>() : null;
		return t != null ? t.text : "-";
	}
}
