using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameFlowTests : GameTest
{
	void Relaunch()
	{
		Restart();
		Application.persistentDataPath = dataPath;
		Scene.Build();
	}

	static void StartLevel(string button) =>
		Run("frames 2", "event Lobby FadeInFinish", "click " + button, "frames 1", "event Lobby FadeOutFinish", "frames 10", "key Space", "frames 1", "release Space", "frames 20");

	static T Get<T>(string name) => Commands.Find(name).GetComponent<T>();
	static string Label(string name) => Get<Text>(name).text;
	static bool Ready(string button) => Get<Button>("Canvas/LevelFinish/" + button).interactable;
	static bool State(string name, string state) => Get<Animator>(name).GetCurrentAnimatorStateInfo(0).IsName(state);
	static Level Current => LevelMgr.levelMgr.curLevel;
	static T Prefab<T>(string path) => ((GameObject)Resources.Load(path)).GetComponentInChildren<T>(true);
	static StoryMgr.storyCut Cut(string name, string text, int panel = 0) => new StoryMgr.storyCut { name = name, dialog = text, dialogPanel = panel };

	[Fact] // The first frames load Level000 for a fresh save, spawn the player at SpawnPoint's first child, HUD 0/2 and 0/5.
	public void StartLoadsLevelAndSpawnsPlayer()
	{
		Scene.Build();
		Assert.Null(Current);
		Run("frames 2");
		Assert.Equal("Level000", Current.name);
		Assert.Same(Current.gameObject, Commands.Find("Level000"));
		Vector3 spawn = Current.transform.Find("SpawnPoint").GetChild(0).position, p = Commands.Find("player").transform.position;
		Assert.InRange(p.x - spawn.x, -0.5f, 0.5f);
		Assert.Equal(spawn.y, p.y);
		Assert.Equal("0/2", Label("GoalScore"));
		Assert.Equal("0/5", Label("StarScore"));
	}

	[Fact] // The menu shows with Continue, Multiplayer and Shop disabled; New Game resets the stars and reloads Level000; fade-out plays its story.
	public void LobbyMenuStartsNewGame()
	{
		Scene.Build();
		Run("frames 2", "key K", "frames 1", "release K");
		Assert.Equal("4/5", Label("StarScore"));
		Level old = Current;
		GameObject menu = Commands.Find("Canvas/Lobby/Menu");
		Assert.False(menu.activeSelf);
		Run("event Lobby FadeInFinish");
		Assert.True(menu.activeSelf);
		Assert.Equal(new[] { false, false, false, true }, new[] { "Continue", "Multiplayer", "Shop", "NewGame" }.Select(b => Get<Button>(b).interactable));
		Run("click NewGame");
		Assert.False(menu.activeSelf);
		Assert.True(State("Lobby", "LobbyOut"));
		Assert.NotSame(old, Current);
		Assert.Equal("Level000", Current.name);
		Assert.Equal("0/5", Label("StarScore"));
		Assert.Equal(0, LocalPref.gameData.curStar);
		Run("frames 1", "event Lobby FadeOutFinish");
		var d = Get<Dialog>("Dialog0");
		Assert.Equal(("Pip", "Collect both goals!", 1f), (d.talker.text, d.dialog.text, d.dialog.alphaTarget));
	}

	[Fact] // Each cut shows in Dialog0; Space, click and tap after fadeIn go on; the last starts the timer and enables touch 0.3 s later.
	public void StoryCutsAdvanceAndFinish()
	{
		Scene.Build();
		Prefab<StoryMgr>("Level/Level000").story = new[] { Cut("Ann", "one"), Cut("Bob", "two"), Cut("Cy", "three") };
		Run("frames 2", "event Lobby FadeInFinish", "click NewGame", "frames 1", "event Lobby FadeOutFinish");
		var d = Get<Dialog>("Dialog0");
		Assert.Equal(("Ann", "one", 1f), (d.talker.text, d.dialog.text, d.dialog.alphaTarget));
		Assert.False(TouchBtn.touchEnable);
		Run("key Space", "frames 1", "release Space");
		Assert.Equal("one", d.dialog.text);
		Run("frames 10", "key Space", "frames 1", "release Space");
		Assert.Equal(("Bob", "two"), (d.talker.text, d.dialog.text));
		Run("frames 10", "mouse 100 100", "frames 1", "mouseup");
		Assert.Equal(("Cy", "three"), (d.talker.text, d.dialog.text));
		Run("frames 10");
		Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(100f, 100f) });
		Run("frames 1");
		Input.SetTouches();
		Assert.Equal(0f, d.dialog.alphaTarget);
		Assert.False(TouchBtn.touchEnable);
		Run("frames 17");
		Assert.False(TouchBtn.touchEnable);
		Run("frames 2");
		Assert.True(TouchBtn.touchEnable);
		Run("frames 50");
		Assert.Equal("00:01", Label("Timer"));
	}

	[Fact] // Story: no cuts finishes at once; a cut past UIMgr's dialogs shows nothing and skipAllCut finishes it; nothing throws.
	public void StoryWithoutCutsOrPanelFinishesQuietly()
	{
		var err = new StringWriter();
		TextWriter was = System.Console.Error;
		System.Console.SetError(err);
		try
		{
			Scene.Build();
			Run("frames 2");
			var empty = new GameObject("Empty").AddComponent<StoryMgr>();
			Run("frames 1", "event Lobby FadeOutFinish", "frames 20");
			Assert.True(TouchBtn.touchEnable);
			Assert.False(empty.playing);
			var wrong = new GameObject("Wrong").AddComponent<StoryMgr>();
			wrong.story = new[] { Cut("Ann", "lost", 3) };
			Run("frames 1", "event Lobby FadeOutFinish", "key Space", "frames 20", "release Space");
			Assert.Equal(0f, Get<Dialog>("Dialog0").dialog.alphaTarget);
			Assert.False(TouchBtn.touchEnable);
			Assert.True(wrong.playing);
			StoryMgr.skipAllCut();
			Run("frames 20");
			Assert.True(TouchBtn.touchEnable);
			Assert.False(wrong.playing);
		}
		finally { System.Console.SetError(was); }
		Assert.DoesNotContain("Exception", err.ToString());
	}

	[Fact] // Story: in a level with no story manager the console's Finish still takes every goal.
	public void FinishWithoutStoryTakesTheGoals()
	{
		Scene.Build();
		UnityEngine.Object.DestroyImmediate(Prefab<StoryMgr>("Level/Level000"));
		Run("frames 2", "click Finish");
		Assert.Equal("2/2", Label("GoalScore"));
	}

	[Fact] // TimeCtrl: the timer reads mm:ss past a minute and Reset stops it at 00:00.
	public void TimerShowsMinutesAndSeconds()
	{
		Scene.Build();
		StartLevel("NewGame");
		Run("frames 3560");
		Assert.Equal("00:59", Label("Timer"));
		Run("frames 40");
		Assert.Equal("01:00", Label("Timer"));
		Run("frames 600");
		Assert.Equal("01:10", Label("Timer"));
		Run("event Lobby FadeOutFinish", "frames 120");
		Assert.Equal("00:00", Label("Timer"));
	}

	[Fact] // A win saves progress, eases the camera to finishCameraPos, shows stats and the knowledge panel, then Next loads Level001.
	public void WinShowsStatsKnowledgeAndNext()
	{
		Scene.Build();
		var lv = Prefab<Level>("Level/Level000");
		lv.finishCameraTime = 1f;
		lv.finishCameraPos = new Vector3(2f, 1f, -10f);
		StartLevel("NewGame");
		Run("frames 60", "enter player Level000/Goals/Goal0/Item", "enter player Level000/Goals/Goal1/Item");
		Assert.True(State("LevelFinish", "LevelFinishInWait"));
		Assert.False(Commands.Find("Canvas/HUD").activeSelf);
		Assert.Equal((1, 1), (LocalPref.gameData.curLevel, LocalPref.gameData.maxLevel));
		Assert.True(File.Exists(Path.Combine(dataPath, "prefs.bin")));
		string time = Label("Timer");
		Transform cvc = Commands.Find("CM vcam").transform;
		Run("frames 30");
		Assert.InRange(cvc.position.x, 0.1f, 1.9f);
		Run("event LevelFinish FadeInFinish");
		Assert.Equal(new[] { "+2", "+0", "+0", time }, new[] { "StatGoals", "StatStars", "StatFellows", "StatTime" }.Select(Label));
		Assert.NotNull(Commands.Find("Canvas/KnoLevel000(Clone)"));
		Run("frames 110");
		Assert.False(Ready("Next"));
		Run("frames 15");
		Assert.True(Ready("Next"));
		Assert.False(Ready("Done"));
		Assert.Equal(lv.finishCameraPos, cvc.position);
		Run("click Next");
		Assert.Equal("Level001", Current.name);
		Assert.True(State("LevelFinish", "LevelFinishOut"));
		Assert.True(Commands.Find("Canvas/HUD").activeSelf);
	}

	[Fact] // LevelFinish: Level001 has no knowledge panel, so Done (not Next) is offered, and Done goes back to Level000.
	public void NoKnowledgeOffersDone()
	{
		Scene.Build();
		Run("frames 2", "key L", "frames 1", "release L");
		Relaunch();
		StartLevel("Continue");
		Assert.Equal("Level001", Current.name);
		Run("enter player Level001/Goals/Goal0/Item", "enter player Level001/Goals/Goal1/Item", "event LevelFinish FadeInFinish", "frames 65");
		Assert.True(Ready("Done"));
		Assert.False(Ready("Next"));
		Run("click Done");
		Assert.Equal("Level000", Current.name);
	}

	[Fact] // A fall opens the GameOver panel after showGameOverTime with touch off; Retry shows 2 s later and reloads the level.
	public void FallEndsGameThenRetryReloads()
	{
		Scene.Build();
		StartLevel("NewGame");
		Level old = Current;
		Run("enter player Level000/Fall", "frames 57");
		Assert.True(State("LevelFinish", "LevelFinishHide"));
		Assert.True(TouchBtn.touchEnable);
		Run("frames 5");
		Assert.True(State("LevelFinish", "GameOverIn"));
		Assert.False(TouchBtn.touchEnable);
		Assert.False(Commands.Find("Canvas/HUD").activeSelf);
		Run("frames 110");
		Assert.False(Ready("Retry"));
		Run("frames 15");
		Assert.True(Ready("Retry"));
		Run("click Retry", "frames 1");
		Assert.True(old == null);
		Assert.Equal("Level000", Current.name);
		Assert.True(State("LevelFinish", "LevelFinishOut"));
		Assert.True(Commands.Find("Canvas/HUD").activeSelf);
	}

	[Fact] // Key L saves; after a restart the game resumes at the next level with the saved goals and stars.
	public void SavedProgressResumesAfterRestart()
	{
		Scene.Build();
		StartLevel("NewGame");
		Run("key K", "frames 1", "release K", "enter player Level000/Goals/Goal0/Item", "key L", "frames 1", "release L");
		Relaunch();
		Run("frames 2");
		Assert.Equal("Level001", Current.name);
		Assert.Equal("4/5", Label("StarScore"));
		TestCtrl p = PlayerMgr.plyMgr.mainPlayer;
		Assert.Equal((1, 4), (p.stat.goals, p.stat.stars));
		Relaunch();
		LocalPref.gameData.Reset(); // before any player has joined
		Relaunch();
		Assert.Equal((0, 0, 0), (LocalPref.gameData.curLevel, LocalPref.gameData.curGoal, LocalPref.gameData.curStar));
	}

	[Fact] // A plain LocalPref keeps the progress in PlayerPrefs, saved with key L, across a restart.
	public void PlayerPrefsProgressSurvivesRestart()
	{
		Scene.Build();
		StartLevel("NewGame");
		new GameObject("Prefs").AddComponent<LocalPref>();
		Run("key K", "frames 1", "release K", "key L", "frames 1", "release L");
		Relaunch();
		LocalPref prefs = new GameObject("Prefs").AddComponent<LocalPref>();
		Assert.Equal((1, 4), (prefs.curLevel, prefs.curStar));
	}

	[Fact] // Lobby: with saved progress Continue is enabled; Multiplayer and Shop stay disabled below max level 30 and open at 30.
	public void LobbyButtonsFollowProgress()
	{
		Scene.Build();
		foreach (int max in new[] { 29, 30 })
		{
			Run("frames 2");
			LocalPref.gameData.maxLevel = max;
			LocalPref.gameData.Save();
			Relaunch();
			Run("frames 2", "event Lobby FadeInFinish");
			Assert.Equal(new[] { true, max >= 30, max >= 30 }, new[] { "Continue", "Multiplayer", "Shop" }.Select(b => Get<Button>(b).interactable));
		}
		Run("click Continue");
		Assert.True(State("Lobby", "LobbyOut"));
	}

	[Fact] // LocalEncryption: prefs.bin round-trips level, max level, goals, stars and fellows with none in plain bytes; a negative reads back as 0.
	public void EncryptedPrefsRoundTrip()
	{
		Scene.Build();
		Run("frames 2");
		TestCtrl p = PlayerMgr.plyMgr.mainPlayer;
		(p.stat.goals, p.stat.stars, p.stat.fellows, LocalPref.gameData.maxLevel) = (7, 9, 11, 13);
		LocalPref.gameData.Save();
		string file = BitConverter.ToString(File.ReadAllBytes(Path.Combine(dataPath, "prefs.bin")));
		foreach (int v in new[] { 1, 13, 7, 9, 11 })
			foreach (byte[] b in new[] { BitConverter.GetBytes(v), BitConverter.GetBytes((float)v) })
			{
				Assert.DoesNotContain(BitConverter.ToString(b), file);
				Assert.DoesNotContain(BitConverter.ToString(b.Reverse().ToArray()), file);
			}
		Relaunch();
		LocalPref g = LocalPref.gameData;
		Assert.Equal((1, 13, 7, 9, 11), (g.curLevel, g.maxLevel, g.curGoal, g.curStar, g.curFellow));
		Run("frames 2");
		PlayerMgr.plyMgr.mainPlayer.stat.fellows = -5;
		g.Save();
		Relaunch();
		Assert.Equal((2, 7, 0), (LocalPref.gameData.curLevel, LocalPref.gameData.curGoal, LocalPref.gameData.curFellow));
	}
}
