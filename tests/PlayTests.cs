using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
	static readonly string[] lobby = { "frames 2", "event Lobby FadeInFinish", "click NewGame", "frames 2", "event Lobby FadeOutFinish" };
	static readonly string[] story = { "frames 10", "key Space", "frames 1", "release Space", "frames 30" };

	// Lobby, new game, level 0's story passed; level 1: level 0 finished by the console, Next, its story passed.
	static TestCtrl Play(int level = 0)
	{
		Run(lobby);
		Run(story);
		if (level > 0) Next();
		return PlayerMgr.plyMgr.mainPlayer;
	}

	static void Next()
	{
		Run("click Finish", "event LevelFinish FadeInFinish", "frames 120", "click Next", "frames 60", "event LevelFinish FadeOutFinish");
		Run(story);
	}

	static string Hud(string name) => Commands.Find("Canvas/HUD/" + name).GetComponent<Text>().text;

	static void Until(System.Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++) Run("frames 1");
	}

	// A water volume (a trigger used by its buoyancy effector) in the level.
	static void Water()
	{
		var w = new GameObject("Water") { tag = "Water" };
		w.transform.SetParent(Level.lvl.transform);
		var c = w.AddComponent<BoxCollider2D>();
		c.isTrigger = c.usedByEffector = true;
	}

	[Fact] // D/A move and turn the player, its skin mirrored; Space jumps vSpeed; water changes the face.
	public void KeysMoveTurnAndJumpThePlayer()
	{
		Scene.Build();
		TestCtrl p = Play();
		var body = p.GetComponent<Rigidbody2D>();
		var soft = p.GetComponent<SoftObject>();
		Run("key D", "frames 30");
		Assert.True(body.velocity.x > 1f);
		Run("release D", "key A", "frames 90");
		Assert.Equal(-p.hSpeed, body.velocity.x, 3);
		Assert.True(soft.flip && p.faces.GetComponent<SpriteRenderer>().flipX);
		Vector3[] org = p.GetComponent<SoftSprite>().orgVertices, v = p.GetComponent<MeshFilter>().sharedMesh.vertices;
		for (int i = 0; i < v.Length; i++) Assert.Equal(-org[i].x - body.velocity.x * soft.Distance, v[i].x, 4);
		Run("key Space", "frames 1", "release Space");
		Assert.Equal(p.vSpeed, body.velocity.y);
		Water();
		Run("enter player Water", "exit player Level000/Floor", "frames 2");
		Assert.True(p.inWater);
		Assert.Equal(FaceCtrl.State.water, p.faces.faceState);
		Run("enter player Level000/Floor", "frames 2");
		Assert.False(p.inWater);
		Assert.Equal(FaceCtrl.State.idle, p.faces.faceState);
		p.faces.WinLoss(false);
		Run("frames 2");
		Assert.Equal(FaceCtrl.State.loss, p.faces.faceState);
	}

	[Fact] // TestCtrl: no jump off the ground, vSpeed on it, half of it standing in water.
	public void JumpOnlyWhileTouchingAndHalfInWater()
	{
		Scene.Build();
		TestCtrl p = Play();
		Run("exit player Level000/Floor", "key Space", "frames 5");
		Assert.Equal(0f, p.GetVelocity().y);
		Run("enter player Level000/Floor", "frames 2");
		Assert.Equal(7f, p.GetVelocity().y);
		Water();
		Run("release Space", "enter player Water", "frames 20", "key Space", "frames 1");
		Assert.Equal(3.5f, p.GetVelocity().y);
	}

	[Fact] // TestCtrl: horizontal speed stops at hSpeed and decays at half the acceleration, either way.
	public void HorizontalSpeedClampsAndDecays()
	{
		Scene.Build();
		TestCtrl p = Play();
		foreach (var (key, sign) in new[] { ("D", 1f), ("A", -1f) })
		{
			Run("key " + key, "frames 120");
			Assert.Equal(sign * p.hSpeed, p.curHorSpeed);
			Assert.Equal(sign * p.hSpeed, p.GetVelocity().x);
			Run("release " + key, "frames 60");
			Assert.Equal(sign * 1.5f, p.curHorSpeed, 2);
			Run("frames 60");
			Assert.Equal(0f, p.curHorSpeed);
		}
	}

	[Fact] // TestCtrl: noJump, autoRightMove and pushWall; a tap steers and jumps (centerJump: from the middle), not on the player.
	public void LevelOptionsAndTapsSteerAndJump()
	{
		Scene.Build();
		TestCtrl p = Play();
		Level lv = Level.lvl;
		lv.noJump = true;
		Run("key Space", "frames 2", "release Space");
		Assert.Equal(0f, p.GetVelocity().y);
		lv.noJump = false;
		lv.autoRightMove = true;
		Run("frames 30");
		Assert.Equal(1.5f, p.curHorSpeed, 3);
		lv.autoRightMove = false;
		lv.pushWall = true;
		Run("key Space", "frames 1", "release Space");
		Assert.Equal(7f / Mathf.Sqrt(2f), p.GetVelocity().y, 3);
		lv.pushWall = false;
		Vector2 at = MainCamera.mainCam.getPixelPosition(p.transform.position);
		Run("frames 120", "mouse " + (at.x + 100f) + " 100", "frames 1", "mouseup");
		Assert.True(p.curHorSpeed > 0f);
		Assert.Equal(7f, p.GetVelocity().y);
		lv.centerJump = true;
		Run("frames 20", "mouse " + (at.x + 100f) + " 100", "frames 1", "mouseup");
		Assert.True(p.curHorSpeed < 0f);
		lv.centerJump = false;
		Run("frames 20", "mouse " + at.x + " " + at.y, "frames 1", "mouseup");
		Assert.Equal(0f, p.GetVelocity().y);
	}

	[Fact] // A goal the player takes hides, spawns its effect, runs its operators and counts; all taken wins.
	public void PlayerCollectsGoalsAndWins()
	{
		Scene.Build();
		var lv = (GameObject)Resources.Load("Level/Level000");
		var bridge = new GameObject("Bridge");
		bridge.SetActive(false);
		bridge.transform.SetParent(lv.transform);
		lv.transform.Find("Goals/Goal0/Item").gameObject.AddComponent<GoalGet>().goalGetOperaters = new GoalGetOperater[] { bridge.AddComponent<GoalGetActive>() };
		Play();
		Run("enter player Level000/Goals/Goal0/Item");
		Assert.False(Commands.Find("Level000/Goals/Goal0").activeSelf);
		Assert.Equal(new Vector3(-1f, -2.5f, 0f), Commands.Find("GetEffect(Clone)").transform.position);
		Assert.True(Commands.Find("Level000/Bridge").activeSelf);
		Assert.Equal("1/2", Hud("GoalScore"));
		Run("enter player Level000/Goals/Goal1/Item");
		Assert.Equal("2/2", Hud("GoalScore"));
		Assert.True(Commands.Find("LevelFinish").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LevelFinishIn"));
	}

	[Fact] // Stars fire from the pool, a pickup grows the skin and counts s/cost, an untaken star shrinks back; ShopItem reskins.
	public void StarsAndShopChangeTheSkin()
	{
		Scene.Build();
		TestCtrl p = Play(1);
		var gate = new GameObject("Gate");
		gate.SetActive(false);
		gate.transform.SetParent(Level.lvl.transform);
		Level.lvl.gameObject.AddComponent<GetStarForGoal>().goal = gate;
		StarMgr stars = StarMgr.instance;
		Until(() => stars.fireCount < 3);
		GameObject star = Commands.Find("Star(Clone)");
		Assert.Equal(new Vector2(0f, -1f), star.GetComponent<Rigidbody2D>().velocity);
		Run("enter player Star(Clone)/Item");
		Text score = Commands.Find("StarScore").GetComponent<Text>();
		Assert.Equal("1/5", score.text);
		Assert.Equal(Color.red, score.color);
		Assert.Equal(0.55f, p.GetComponent<CircleCollider2D>().radius, 4);
		Assert.False(star.activeSelf);
		Assert.NotNull(Commands.Find("GetEffect(Clone)"));
		Until(() => stars.fireCount < 2);
		Assert.True(star.activeSelf);
		Assert.Empty(stars.restore);
		Assert.False(gate.activeSelf);
		Run("frames 270");
		Assert.InRange(star.transform.localScale.x, 0.01f, 0.29f);
		Run("frames 60");
		Assert.Equal(star, Assert.Single(stars.restore));
		Assert.Equal(0, stars.fireCount);
		Assert.True(gate.activeSelf);
		Run("key K", "frames 1");
		Assert.Equal(Color.white, score.color);

		var shopObj = new GameObject("Shop");
		shopObj.transform.SetParent(Level.lvl.transform);
		shopObj.AddComponent<TrailRenderer>();
		shopObj.AddComponent<ParticleSystem>();
		var item = new GameObject("Item");
		item.transform.SetParent(shopObj.transform);
		item.AddComponent<CircleCollider2D>().isTrigger = true;
		var shop = item.AddComponent<ShopItem>();
		shop.time = 0f;
		shop.size = 0.6f;
		shop.sprite = Sprite.Create(new Texture2D(128, 128, TextureFormat.RGBA32, false), new Rect(0f, 0f, 128f, 128f), new Vector2(0.5f, 0.5f));
		Run("enter player Level001/Shop/Item");
		Assert.Equal(shop.sprite, p.GetComponent<SoftSprite>().Face);
		Assert.Equal(shop.mass, p.GetComponent<Rigidbody2D>().mass);
		Assert.Equal(shop.mass, p.GetComponent<SoftObject>().Mass);
		Assert.Equal(0.6f, p.GetComponent<CircleCollider2D>().radius);
		shop.sprite = Sprite.Create(new Texture2D(64, 64, TextureFormat.RGBA32, false), new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
		Run("exit player Level001/Shop/Item", "frames 60", "enter player Level001/Shop/Item");
		Assert.Equal(shop.sprite, p.GetComponent<SoftSprite>().Face);
	}

	[Fact] // The menu opens at the cost, slows time and shifts the aberration; Freeze is bought, stops npcs and animators, then ends.
	public void SkillMenuBuysFreeze()
	{
		Scene.Build();
		TestCtrl p = Play(1);
		var anim = Level.lvl.gameObject.AddComponent<Animator>();
		var flow = MainCamera.mainCam.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>().profile.settings.OfType<WaterFlow>().First();
		Run("click AddStars", "click AddStars", "click Skill", "frames 10");
		SkillMgr menu = SkillMgr.skillMgr;
		Assert.True(menu.Open);
		Assert.InRange(Time.timeScale, 0.1f, 0.99f);
		Assert.InRange(flow.ChromaticAbberationStart.value, 0.31f, 0.59f);
		Assert.False(menu.buttonImages[1].raycastTarget);
		Run("frames 120");
		Assert.Equal(0.1f, Time.timeScale);
		Assert.Equal(0.3f, flow.ChromaticAbberationStart.value, 4);
		Assert.True(menu.skills[1].interactable && menu.buttonImages[1].raycastTarget);
		Run("click Skill1", "frames 1");
		var bot = Commands.Find("Bot").GetComponent<Rigidbody2D>();
		Assert.Equal(RigidbodyType2D.Static, bot.bodyType);
		Assert.Equal(0f, anim.speed);
		Assert.Equal("3/10", Hud("StarBar/StarScore"));
		Run("frames 120");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.6f, flow.ChromaticAbberationStart.value, 4);
		Run("frames 600");
		Assert.Equal(RigidbodyType2D.Dynamic, bot.bodyType);
		Assert.Equal(1f, anim.speed);
		Assert.Null(p.GetComponentInChildren<SkillBuff>());
	}

	[Fact] // SkillMgr: shut below the cost; a cancel keeps it shown; each purchase spends the cost (5 of 5 leaves 0/10) and raises it by 5.
	public void SkillMenuCostAndCancel()
	{
		Scene.Build();
		Play(1);
		SkillMgr menu = SkillMgr.skillMgr;
		var rect = (RectTransform)menu.transform;
		Run("click AddStars", "click Skill", "frames 30");
		Assert.False(menu.Open);
		Assert.Equal(100f, rect.sizeDelta.x);
		Until(() => StarMgr.instance.fireCount < 3);
		Run("enter player Star(Clone)/Item", "click Skill", "frames 120", "mouse 360 100", "frames 1", "mouseup");
		Assert.False(menu.Open);
		Run("frames 120");
		Assert.Equal(100f, rect.sizeDelta.x);
		Assert.Equal("5/5", Hud("StarBar/StarScore"));
		Run("click Skill", "frames 120", "click Skill0");
		Assert.Equal("0/10", Hud("StarBar/StarScore"));
		Run("frames 120");
		Assert.Equal(0f, menu.GetComponent<Graphic>().color.a);
		Run("click AddStars", "click AddStars", "click AddStars", "frames 600", "click Skill", "frames 120", "click Skill1");
		Assert.Equal("2/15", Hud("StarBar/StarScore"));
		Run("click AddStars", "click AddStars", "click AddStars", "click AddStars", "frames 720", "click Skill", "frames 120");
		Assert.True(menu.Open);
		SkillMgr.Show(false);
		Run("mouse 360 100", "frames 1", "mouseup", "frames 120");
		Assert.False(menu.Open);
		Assert.Equal((1f, true, 0f), (Time.timeScale, TouchBtn.touchEnable, menu.GetComponent<Graphic>().color.a));
	}

	class CountWork : GoalGetOperater { public int works; public override void Work() => works++; }

	[Fact] // Level and GoalMgr: after a level load its story finish starts the level once and its last goal wins once.
	public void NextLevelStartsAndWinsOnce()
	{
		Scene.Build();
		var lv = (GameObject)Resources.Load("Level/Level001");
		lv.GetComponent<Level>().gameStartOpe = new GoalGetOperater[] { lv.AddComponent<CountWork>() };
		int wins = 0;
		Play(1);
		GoalMgr.OnWin += () => wins++;
		Assert.Equal(1, Level.lvl.GetComponent<CountWork>().works);
		Run("enter player Level001/Goals/Goal0/Item", "enter player Level001/Goals/Goal1/Item");
		Assert.Equal(1, wins);
	}

	[Fact] // The scene loaded a second time: a star spent and a goal taken count once.
	public void ReloadedSceneCountsOnce()
	{
		EngineHost.RegisterScene(Scene.Build);
		for (int i = 0; i < 2; i++)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(0);
			Frames(1);
		}
		Play();
		Run("click AddStars", "click AddStars", "click Skill", "frames 120", "click Skill0", "frames 120", "enter player Level000/Goals/Goal0/Item");
		Assert.Equal("3/10", Hud("StarBar/StarScore"));
		Assert.Equal("1/2", Hud("GoalScore"));
	}

	[Fact] // SuperJump doubles the jump and plays its effect, Regroup pulls the npc to the player; both end after their time.
	public void SuperJumpAndRegroupBuffs()
	{
		Scene.Build();
		TestCtrl p = Play(1);
		p.AddBuff(0);
		p.AddBuff(2);
		Run("frames 70", "key Space", "frames 1", "release Space");
		Assert.Equal(14f, p.GetVelocity().y);
		Assert.True(p.GetComponentInChildren<SkillBuffWorkEffect>().GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(p.transform.position + new Vector3(0f, 0.5f, 0f), Commands.Find("Bot").transform.position);
		Run("frames 600", "key Space", "frames 1");
		Assert.Equal(7f, p.GetVelocity().y);
		Assert.Null(p.GetComponentInChildren<SkillBuff>());
	}

	[Fact] // GoalMgr: a goal taken by an AI ends the level in game over; one touched by a player neither main nor AI stays.
	public void GoalTakenByAnAIEndsInGameOver()
	{
		Scene.Build();
		Play(1);
		Run("click AddPlayer");
		TestCtrl extra = PlayerMgr.plyMgr.GetComponentsInChildren<TestCtrl>()[1];
		GameObject goal0 = Commands.Find("Level001/Goals/Goal0");
		goal0.transform.Find("Item").gameObject.SendMessage("OnTriggerEnter2D", extra.GetComponent<Collider2D>());
		Assert.True(goal0.activeSelf);
		Run("enter Bot Level001/Goals/Goal0/Item", "enter player Level001/Goals/Goal1/Item");
		Assert.False(goal0.activeSelf);
		Assert.True(Commands.Find("LevelFinish").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GameOverIn"));
		Assert.False(Commands.Find("HUD").activeSelf);
	}

	[Fact] // I adds a named test player, O removes one, a level load respawns them; the AI jumps and heads for the nearest goal.
	public void ExtraPlayersAndTheAIRunner()
	{
		Scene.Build();
		Play();
		Transform mgr = PlayerMgr.plyMgr.transform;
		Run("key I", "frames 1", "release I", "key I", "frames 1", "release I");
		Assert.Equal(new[] { "Player", "Test2", "Test3" }, mgr.GetComponentsInChildren<TestCtrl>().Select(c => c.text.text));
		Run("key O", "frames 1", "release O");
		Assert.Equal(2, mgr.childCount);
		foreach (Transform c in mgr) c.position = new Vector3(8f, 5f, 0f);
		Next();
		foreach (Transform c in mgr)
		{
			Assert.InRange(c.position.x, -4.5f, -3.5f);
			Assert.Equal(-3f, c.position.y);
		}
		TestCtrl bot = Commands.Find("Bot").GetComponent<TestCtrl>();
		Assert.Equal(0f, bot.GetVelocity().x);
		bot.transform.position = new Vector3(2f, -3f, 0f); // Goal1 (x 4) is nearer than Goal0 (x -1)
		bot.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 1f);
		Run("frames 20");
		Assert.Equal(bot.vSpeed, bot.GetVelocity().y);
		Assert.True(bot.GetVelocity().x > 0f);
		Run("enter player Level001/Goals/Goal1/Item", "frames 30");
		Assert.True(bot.GetVelocity().x < 0f);
	}

	[Fact] // The console shows the FPS, adds 4 stars (as K does) and a player; Finish skips the story and takes every goal; toggled off, it hides.
	public void DebugConsole()
	{
		Scene.Build();
		Run(lobby);
		Run("frames 40");
		var console = Commands.Find("Console").GetComponent<Text>();
		Assert.StartsWith("FPS: ", console.text);
		Assert.InRange(float.Parse(console.text.Substring(5)), 55f, 65f);
		Run("click AddStars");
		Assert.Equal("4/5", Hud("StarBar/StarScore"));
		Run("key K", "frames 1");
		Assert.Equal("8/5", Hud("StarBar/StarScore"));
		Run("click AddPlayer");
		Assert.Equal(2, PlayerMgr.plyMgr.transform.childCount);
		Assert.True(StoryMgr.currentStory.playing);
		Run("click Finish");
		Assert.False(StoryMgr.currentStory.playing);
		Assert.Equal("2/2", Hud("GoalScore"));
		Run("click ToggleConsole");
		Assert.False(console.enabled);
		Assert.Equal("Finish is not active", Commands.Run("click Finish"));
		Run("click ToggleConsole");
		Assert.True(console.enabled);
		Assert.True(Commands.Find("Canvas/Console/Finish").activeSelf);
	}
}
