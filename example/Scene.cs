// The host example's scene: builds the objects Unity would load from the game's scene file and registers the prefabs the code loads from Resources.
using System.Collections.Generic;
using Cinemachine;
using LeTai.Asset.TranslucentImage;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// A 64 by 64 RGBA32 texture without mipmaps; its only use is to back the placeholder sprite
	/// below.
	/// </summary>
	static Texture2D blank;
	/// <summary>
	/// The one sprite given to the soft skin, the face renderer and every face set, made over the
	/// whole texture and pivoted at its centre.
	/// </summary>
	static Sprite placeholder;
	/// <summary>
	/// The shared pick-up effect: every GoalItem and StarItem built here gets this same prefab.
	/// </summary>
	static GameObject effectPrefab;

	// Builds every scene object inactive, then activates the roots in order, as a scene load awakes its objects; runs no frame.
	public static void Build()
	{
		blank = new Texture2D(64, 64, TextureFormat.RGBA32, false);
		placeholder = Sprite.Create(blank, new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
		// Made before BuildPrefabs because Level and Star hand effectPrefab to their items; built
		// later, those items would get null.
		effectPrefab = Effect();
		BuildPrefabs();

		// Roots wake in this list's order, not in creation order: GameMain first, then the camera
		// before the vcam, then the EventSystem, and the Canvas last.
		var roots = new List<GameObject>();
		GameObject main = Make("GameMain");
		main.AddComponent<GameMain>();
		// Set while the root is still inactive, so the value is in place before activation wakes
		// LevelMgr.
		main.AddComponent<LevelMgr>().curLevelIdx = -1;
		main.AddComponent<PlayerMgr>();
		main.AddComponent<LocalEncryption>();
		roots.Add(main);

		GameObject vcam = Make("CM vcam");
		At(vcam, 0f, 0f, -10f);
		var cvc = vcam.AddComponent<CinemachineVirtualCamera>();
		vcam.AddComponent<CinemachineConfiner>();
		GameObject camObj = Make("Main Camera");
		// Unity's Camera.main finds its camera by the MainCamera tag.
		camObj.tag = "MainCamera";
		At(camObj, 0f, 0f, -10f);
		var cam = camObj.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 8f;
		var music = camObj.AddComponent<AudioSource>();
		// With loop set, the source's isPlaying stays true past the clip's 120 s length.
		music.clip = Clip("Music", 120f);
		music.loop = true;
		var ppv = camObj.AddComponent<PostProcessVolume>();
		// This single profile, holding Bloom and WaterFlow, is also the one SkillMgr receives
		// through skill.ppv below.
		ppv.profile = ScriptableObject.CreateInstance<PostProcessProfile>();
		ppv.profile.settings.Add(ScriptableObject.CreateInstance<Bloom>());
		var flow = ScriptableObject.CreateInstance<WaterFlow>();
		flow.ChromaticAbberationStart.value = 0.6f;
		ppv.profile.settings.Add(flow);
		camObj.AddComponent<TranslucentImageSource>();
		camObj.AddComponent<MainCamera>().cvc = cvc;
		roots.Add(camObj);
		roots.Add(vcam);

		GameObject events = Make("EventSystem");
		var eventSystem = events.AddComponent<UnityEngine.EventSystems.EventSystem>();
		roots.Add(events);

		// gameSnap is shared by SkillMgr, Lobby and LevelFinish, lobbySnap by Lobby and
		// LevelFinish, and slowSnap by SkillMgr alone.
		AudioMixerSnapshot lobbySnap = Snap("Lobby"), gameSnap = Snap("Game"), slowSnap = Snap("Slow");
		// Commands.Find and Status reach objects by path: Canvas/UI/Dialog0, Canvas/HUD/GoalScore,
		// Canvas/HUD/StarBar/StarScore, Canvas/HUD/Timer, Canvas/Lobby, and Canvas/LevelFinish
		// with its Next, Retry and Done. Renaming any of them turns that part of the status line
		// into "-" or drops it.
		GameObject canvas = Make("Canvas", null, true);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<GraphicRaycaster>();
		canvas.AddComponent<TouchBtn>().eventsystem = eventSystem;
		roots.Add(canvas);

		// UIMgr with its dialog panel; a short fade-in lets a held Space pass the cut (Dialog.Update reads GetKey once fadeIn is over).
		GameObject ui = Make("UI", canvas, true);
		ui.AddComponent<UIMgr>();
		GameObject panel = Make("Dialog0", ui, true);
		panel.AddComponent<Image>();
		var dialog = panel.AddComponent<Dialog>();
		dialog.fadeIn = 0.1f;
		dialog.talker = Label("Talker", panel, "");
		dialog.dialog = Label("Text", panel, "");

		// The HUD: goals, time, the star bar and the skill menu.
		GameObject hud = Make("HUD", canvas, true);
		Label("GoalScore", hud, "0/0").gameObject.AddComponent<GoalScoreCtrl>();
		Label("Timer", hud, "00:00").gameObject.AddComponent<TimeCtrl>();
		GameObject starBar = Make("StarBar", hud, true);
		starBar.AddComponent<HorizontalLayoutGroup>();
		Text starText = Label("StarScore", starBar, "0/5");
		starText.gameObject.AddComponent<ContentSizeFitter>();
		starText.gameObject.AddComponent<StarScoreCtrl>();
		GameObject skillObj = Make("Skill", hud, true);
		skillObj.AddComponent<TranslucentImage>();
		((RectTransform)skillObj.transform).sizeDelta = new Vector2(100f, 100f);
		var skill = skillObj.AddComponent<SkillMgr>();
		// A tap on the Skill object itself goes to SkillMgr.Click, while the buttons under Skills
		// each select one skill.
		skillObj.AddComponent<Button>().onClick.AddListener(skill.Click);
		skillObj.AddComponent<ScrollRect>();
		skill.tgtSize = new Vector2(400f, 2f);
		skill.ppv = ppv;
		skill.slowSnapShot = slowSnap;
		skill.gameSnapShot = gameSnap;
		GameObject skills = Make("Skills", skillObj, true);
		skill.skillRoot = skills.transform;
		for (int i = 0; i < 3; i++)
		{
			// Each lambda needs its own copy because the loop variable i is a single variable
			// shared by every iteration. If the lambdas captured i, all three buttons would call
			// SkillSelect(3); with id they call 0, 1 and 2.
			int id = i;
			Btn("Skill" + i, skills, () => skill.SkillSelect(id), true, false);
		}

		// The lobby menu.
		GameObject lobbyObj = Make("Lobby", canvas, true);
		lobbyObj.AddComponent<Animator>();
		lobbyObj.AddComponent<AudioSource>().clip = Clip("LobbyIn", 1f);
		var lobby = lobbyObj.AddComponent<Lobby>();
		lobby.lobbySnapShot = lobbySnap;
		lobby.gameSnapShot = gameSnap;
		Make("Blur", lobbyObj, true).AddComponent<TranslucentImage>();
		lobby.lobbyMenu = Make("Menu", lobbyObj, true);
		lobby.continueGame = Btn("Continue", lobby.lobbyMenu, lobby.continueGameStart);
		lobby.newGame = Btn("NewGame", lobby.lobbyMenu, lobby.newGameStart);
		// Multiplayer and Shop get no listener, so a tap on either calls nothing.
		lobby.multiplayer = Btn("Multiplayer", lobby.lobbyMenu, null);
		lobby.shop = Btn("Shop", lobby.lobbyMenu, null);

		// The level finish panel; its buttons start hidden (not interactable) until LevelNext/Retry/Done.Show.
		GameObject finishObj = Make("LevelFinish", canvas, true);
		finishObj.AddComponent<Animator>();
		finishObj.AddComponent<AudioSource>().clip = Clip("FinishIn", 1f);
		var finish = finishObj.AddComponent<LevelFinish>();
		finish.audioClick = finishObj.AddComponent<AudioSource>();
		finish.audioClick.clip = Clip("Click", 0.2f);
		finish.lobbySnapShot = lobbySnap;
		finish.gameSnapShot = gameSnap;
		finish.levelHUD = hud;
		finish.levelStar = starBar;
		Make("Blur", finishObj, true).AddComponent<TranslucentImage>();
		finish.levelStat = Make("Stat", finishObj, true);
		finish.Goals = Label("StatGoals", finish.levelStat, "+0");
		finish.Stars = Label("StatStars", finish.levelStat, "+0");
		finish.Fellows = Label("StatFellows", finish.levelStat, "+0");
		finish.Time = Label("StatTime", finish.levelStat, "00:00");
		Btn("Next", finishObj, finish.NextLevel).gameObject.AddComponent<LevelNext>();
		Btn("Retry", finishObj, finish.RetryLevel).gameObject.AddComponent<LevelRetry>();
		Btn("Done", finishObj, finish.DoneLevel).gameObject.AddComponent<LevelDone>();
		// includeInactive must be true because the whole Canvas is still inactive here. Without it
		// no button would be found, and all three would keep Unity's default of interactable.
		foreach (Button b in finishObj.GetComponentsInChildren<Button>(true)) b.interactable = false;

		// The debug console.
		Text consoleText = Label("Console", canvas, "");
		var console = consoleText.gameObject.AddComponent<Console>();
		Btn("AddStars", consoleText.gameObject, console.AddStars);
		Btn("Finish", consoleText.gameObject, console.Finish);
		Btn("AddPlayer", consoleText.gameObject, console.AddPlayer);
		Btn("ToggleConsole", canvas, console.ToggleConsole);

		foreach (GameObject r in roots) r.SetActive(true);
	}

	static void BuildPrefabs()
	{
		// Player1 is a non-bot player made as an inactive root; only level 1 also carries a bot.
		EngineHost.MakePrefab(Player("Player1", null, false), "Prefab/Player1");
		EngineHost.MakePrefab(Level(0), "Level/Level000");
		EngineHost.MakePrefab(Level(1), "Level/Level001");

		GameObject kno = Make("KnoLevel000", null, true);
		kno.AddComponent<Text>().text = "Goals open the way: collect them all.";
		EngineHost.MakePrefab(kno, "Prefab/UI/KnoLevel000");

		GameObject jump = Make("SkillBuff0");
		var super = jump.AddComponent<SkillBuffSuperJump>();
		GameObject work = Make("WorkEffect", jump);
		Particles(work, 1f);
		work.AddComponent<SkillBuffWorkEffect>();
		super.workEffect = work;
		GameObject freeze = Make("SkillBuff1");
		GameObject regroup = Make("SkillBuff2");
		// Array position, skillID and the prefab suffix line up: 0 is SkillBuffSuperJump, 1 is
		// SkillBuffFreeze and 2 is SkillBuffRegroup. These are the same indices the Skill0 to
		// Skill2 buttons pass to SkillSelect.
		SkillBuff[] buffs = { super, freeze.AddComponent<SkillBuffFreeze>(), regroup.AddComponent<SkillBuffRegroup>() };
		for (int i = 0; i < buffs.Length; i++)
		{
			buffs[i].skillID = i;
			buffs[i].time = 10f;
			EngineHost.MakePrefab(buffs[i].gameObject, "Prefab/SkillBuff" + i);
		}
	}

	// The player: body, soft skin, jump sound; children for the character collider, name tag, face and ground trigger.
	static GameObject Player(string name, GameObject parent, bool bot)
	{
		// With a null parent the player is an inactive root, as for the Player1 prefab. As the bot
		// it is parented under npc and follows its level's active state.
		GameObject g = Make(name, parent);
		g.layer = LayerMask.NameToLayer("Char");
		g.AddComponent<Rigidbody2D>();
		// Commands.Colliders takes this collider together with those of CharCol and Trigger, since
		// none of those children has a Rigidbody2D. Against the solid Floor, the two circles
		// therefore get OnCollision*2D and the Trigger child gets OnTrigger*2D.
		g.AddComponent<CircleCollider2D>().radius = 0.5f;
		g.AddComponent<AudioSource>();
		g.AddComponent<SoftObject>();
		g.AddComponent<SoftSprite>().Face = placeholder;
		var sound = g.AddComponent<SoundPlayer>();
		sound.autoPlay = false;
		sound.autoFinish = false;
		sound.audios = new[] { Clip("Jump", 0.3f) };
		var ctrl = g.AddComponent<TestCtrl>();
		ctrl.bot = bot;
		if (bot) g.AddComponent<AIRunner>();

		GameObject charCol = Make("CharCol", g);
		charCol.layer = LayerMask.NameToLayer("CharCol");
		ctrl.charCol = charCol.AddComponent<CircleCollider2D>();
		GameObject tag = Make("NameTag", g, true);
		tag.AddComponent<Canvas>();
		Label("Text", tag, bot ? "Bot" : "Player");
		GameObject face = Make("Face", g);
		face.AddComponent<SpriteRenderer>().sprite = placeholder;
		var faces = face.AddComponent<FaceCtrl>();
		// Every face set holds the same single placeholder, so any face choice shows the same
		// image.
		faces.idleFaces = new[] { placeholder };
		faces.jumpFaces = new[] { placeholder };
		faces.attackFaces = new[] { placeholder };
		faces.hitFaces = new[] { placeholder };
		faces.waterFaces = new[] { placeholder };
		faces.winFaces = new[] { placeholder };
		faces.lossFaces = new[] { placeholder };
		GameObject trigger = Make("Trigger", g);
		var sensor = trigger.AddComponent<CircleCollider2D>();
		sensor.isTrigger = true;
		// At 0.55 against the body's 0.5, the ground sensor reaches 0.05 past the body on every
		// side.
		sensor.radius = 0.55f;
		trigger.AddComponent<TestTrigger>().ctrl = ctrl;
		return g;
	}

	// A level: spawn point, two goals, a one-cut story, the floor and a fall zone; level 1 adds an AI player and stars.
	static GameObject Level(int index)
	{
		GameObject lv = Make("Level" + index.ToString("D3"));
		lv.AddComponent<Level>();
		At(Make("Point", Make("SpawnPoint", lv)), -4f, -3f);

		GameObject goals = Make("Goals", lv);
		goals.AddComponent<GoalMgr>().levelColor = index == 0 ? new Color(0.2f, 0.3f, 0.8f, 1f) : new Color(0.8f, 0.3f, 0.2f, 1f);
		for (int i = 0; i < 2; i++)
		{
			GameObject goal = Make("Goal" + i, goals);
			// Goal0 sits at x -1 and Goal1 at 3 + index, so at x 3 in level 0 and x 4 in level 1.
			// Both are at y -2.5, half a unit above the spawn height.
			At(goal, i == 0 ? -1f : 3f + index, -2.5f);
			GameObject item = Make("Item", goal);
			item.AddComponent<GoalItem>().effect = effectPrefab;
			var col = item.AddComponent<CircleCollider2D>();
			col.isTrigger = true;
		}

		var story = Make("Story", lv).AddComponent<StoryMgr>();
		story.story = new[] { new StoryMgr.storyCut { name = "Pip", dialog = index == 0 ? "Collect both goals!" : "Beat the bot to the goals!", dialogPanel = 0 } };

		// The physics engine reports the floor's contact normal (0,-1) while something stands on it (TestTrigger reads the floor's contacts).
		GameObject floor = Make("Floor", lv);
		// Commands.Step looks this object up by the name Floor under the current level to report a
		// player's landing, so the name must stay.
		At(floor, 0f, -4f);
		var box = floor.AddComponent<BoxCollider2D>();
		// The box is 20 by 1 around y -4, so its top edge is at -3.5 and it spans x -10 to 10. A
		// radius-0.5 body centred at the spawn point's y of -3 rests exactly on that edge.
		box.size = new Vector2(20f, 1f);
		box.SetContacts(new Vector2(0f, -1f));

		GameObject fall = Make("Fall", lv);
		At(fall, 0f, -12f);
		var pit = fall.AddComponent<BoxCollider2D>();
		pit.isTrigger = true;
		// At 60 wide the pit spans x -30 to 30, reaching 20 units past each floor edge, with its
		// centre 8 units below the floor's.
		pit.size = new Vector2(60f, 1f);
		fall.AddComponent<GameOverFall>();

		if (index == 1)
		{
			// The bot stands at (4, -3), level with the spawn point, and wakes along with its
			// level rather than on its own.
			At(Player("Bot", Make("npc", lv), true), 4f, -3f);
			GameObject stars = Make("Stars", lv);
			At(stars, 0f, 6f);
			var starMgr = stars.AddComponent<StarMgr>();
			starMgr.range = 3f;
			starMgr.fireTimeMin = 2f;
			starMgr.fireTimeMax = 5f;
			starMgr.star = Star();
		}
		return lv;
	}

	static GameObject Star()
	{
		GameObject star = Make("Star");
		star.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		star.AddComponent<Rigidbody2D>();
		star.AddComponent<TrailRenderer>();
		// The star's particles loop, unlike the one-second bursts of the pick-up effect and of
		// WorkEffect.
		Particles(star, 1f, true);
		GameObject item = Make("Item", star);
		item.AddComponent<StarItem>().effect = effectPrefab;
		item.AddComponent<CircleCollider2D>().isTrigger = true;
		// No Resources path is given, so this prefab is reached here only through StarMgr.star.
		return EngineHost.MakePrefab(star);
	}

	// The pick-up effect: a one-second burst and a short sound, gone once both end.
	static GameObject Effect()
	{
		GameObject fx = Make("GetEffect");
		Particles(fx, 1f);
		fx.AddComponent<AudioSource>();
		fx.AddComponent<EffectPlayer>().audios = new[] { Clip("Get", 0.5f) };
		return EngineHost.MakePrefab(fx);
	}

	static ParticleSystem Particles(GameObject g, float duration, bool loop = false)
	{
		var ps = g.AddComponent<ParticleSystem>();
		// MainModule is a struct, but in Unity its setters write through to the ParticleSystem, so
		// changing the local copy configures ps.
		ParticleSystem.MainModule main = ps.main;
		main.loop = loop;
		main.duration = duration;
		return ps;
	}

	// A root is made inactive (no Awake until it is activated or instantiated); a child keeps its parent's state.
	static GameObject Make(string name, GameObject parent = null, bool ui = false)
	{
		var g = new GameObject(name);
		if (parent == null) g.SetActive(false);
		else g.transform.SetParent(parent.transform, false);
		// In Unity, adding a RectTransform replaces the object's plain Transform.
		if (ui) g.AddComponent<RectTransform>();
		return g;
	}

	static void At(GameObject g, float x, float y, float z = 0f) => g.transform.localPosition = new Vector3(x, y, z);

	static Text Label(string name, GameObject parent, string text)
	{
		var t = Make(name, parent, true).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Button Btn(string name, GameObject parent, UnityAction call, bool image = false, bool label = true)
	{
		GameObject g = Make(name, parent, true);
		if (image) g.AddComponent<Image>();
		var b = g.AddComponent<Button>();
		if (call != null) b.onClick.AddListener(call);
		// The label child is always named Text and shows the button's own name.
		if (label) Label("Text", g, name);
		return b;
	}

	/// <summary>
	/// The clip is mono at 44100 Hz, with samples = 44100 × seconds truncated. For example,
	/// Clip("Jump", 0.3f) gives 13230 samples, whose length reads back as 0.3 s.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

	/// <summary>
	/// A snapshot carries only its name; TransitionTo just records it in AudioMixerSnapshot.last.
	/// </summary>
	static AudioMixerSnapshot Snap(string name) => new AudioMixerSnapshot { name = name };
}
