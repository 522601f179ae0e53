// Test support: every test starts as a fresh run of the program, with its own data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Directory.CreateTempSubdirectory("game-test").FullName;

	protected GameTest()
	{
		Restart();
		Application.persistentDataPath = dataPath;
	}

	// As a new process would: an empty engine and the game's static state as it starts.
	protected static void Restart()
	{
		EngineHost.Reset();
		foreach (Type t in typeof(GameMain).Assembly.GetTypes().Concat(typeof(Commands).Assembly.GetTypes()))
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsLiteral || t.IsGenericTypeDefinition) continue;
				object v = f.GetValue(null);
				if (v is IEnumerable && !(v is Array) && !(v is string)) v.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(v, null);
				else if (f.IsInitOnly) continue;
				else if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
				else if (f.FieldType.IsPrimitive || f.FieldType == typeof(string))
				{
					if (!initial.ContainsKey(f)) initial[f] = v;
					f.SetValue(null, initial[f]);
				}
			}
	}
	static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

	// Host commands, each of which must be accepted (the host answers with a status line).
	protected static void Run(params string[] lines)
	{
		foreach (string l in lines) Assert.StartsWith("frame ", Commands.Run(l));
	}

	// A main player laid out as the prefab holds it, frozen so that it needs no level.
	protected static TestCtrl Player(Vector3 at)
	{
		var pm = new GameObject("PlayerMgr").AddComponent<PlayerMgr>();
		var p = new GameObject("Player1");
		p.transform.SetParent(pm.transform);
		p.transform.position = at;
		var body = new GameObject("Body");
		body.transform.SetParent(p.transform, false);
		body.AddComponent<Rigidbody2D>();
		var name = new GameObject("Name");
		name.transform.SetParent(p.transform, false);
		name.AddComponent<Canvas>();
		name.AddComponent<Text>();
		p.AddComponent<Rigidbody2D>();
		p.AddComponent<SoftObject>();
		p.AddComponent<CircleCollider2D>().isTrigger = true;
		var c = p.AddComponent<TestCtrl>();
		c.charCol = body.AddComponent<CircleCollider2D>();
		c.freeze = true;
		return pm.mainPlayer = c;
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++) EngineHost.Frame(1f / 60f);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
