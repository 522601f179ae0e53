/*
 * Builds level tools, a maze, water spawners, effects, cameras, post-process renderers and a paint
 * level by hand, steps the game with Frames from GameTest, and checks the state each leaves.
 * Templates start inactive so their fields can be set before their components wake, and
 * EngineHost.MakePrefab turns them into prefabs. Frame counts are matched to each test's delays,
 * lifetimes and speeds at 60 frames a second, so changing a time means redoing that arithmetic.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using LeTai.Asset.TranslucentImage;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Water2D;
using Xunit;

public class EffectTests : GameTest
{
	/// <summary>
	/// worldPositionStays false keeps the child's zero local transform, so it sits exactly on its
	/// parent.
	/// </summary>
	static GameObject Child(string name, GameObject parent)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	/// <summary>
	/// Components added to an inactive object do not wake until SetActive(true), which lets a test
	/// set their fields first, as Skin does below.
	/// </summary>
	static GameObject Inactive(string name)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Passes when the points are closer than 0.001; Vector2 values widen to Vector3 with z zero,
	/// so 2D points are compared the same way.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);

	static Sprite Face() => Sprite.Create(new Texture2D(512, 256, TextureFormat.RGBA32, false), new Rect(0f, 0f, 512f, 256f), new Vector2(0.5f, 0.5f));

	[Fact] // Sprites are placed along a line; a cosine mesh and edge collider follow a line; a linked line and a line point follow their ends; a soft sprite's mesh is cut from Face, also when Face comes after Awake.
	public void LevelTools_BuildFromTheirLines()
	{
		GameObject blade = Inactive("Blade");
		blade.AddComponent<SpriteRenderer>();
		var grass = new GameObject("Grass");
		var lr = grass.AddComponent<LineRenderer>();
		// A 4-unit line at y 2 with width 0.5: the expected blades sit one unit apart from x 1 to
		// x 5, both ends included, each scaled by the width.
		lr.SetPosition(0, new Vector3(1f, 2f, 0f));
		lr.SetPosition(1, new Vector3(5f, 2f, 0f));
		lr.startWidth = 0.5f;
		var sgl = grass.AddComponent<SpriteGenereateLine>();
		sgl.spritesObjs = new[] { EngineHost.MakePrefab(blade) };
		sgl.Generate();
		Transform[] blades = grass.transform.Cast<Transform>().ToArray();
		Assert.Equal(5, blades.Length);
		for (int i = 0; i < 5; i++)
		{
			Near(new Vector3(1f + i, 2f, 0f), blades[i].position);
			Near(Vector3.one * 0.5f, blades[i].localScale);
			Assert.InRange(blades[i].GetComponent<SpriteRenderer>().sortingOrder, 2, 20);
		}

		var hill = new GameObject("Hill");
		var hl = hill.AddComponent<LineRenderer>();
		// Only the second point is set, so the curve runs from the first point's default at the
		// origin to (2, 1).
		hl.SetPosition(1, new Vector3(2f, 1f, 0f));
		hl.startWidth = hl.endWidth = 0.2f;
		var edge = hill.AddComponent<EdgeCollider2D>();
		hill.AddComponent<MeshFilter>();
		hill.AddComponent<MeshRenderer>();
		hill.AddComponent<LineGenerateCos>().seg = 4;

		var a = new GameObject("A");
		var b = new GameObject("B");
		b.transform.position = new Vector3(3f, 4f, 0f);
		var rope = new GameObject("Rope").AddComponent<LineRenderer>();
		rope.positionCount = 3;
		var link = rope.gameObject.AddComponent<LineLinker>();
		link.start = a.transform;
		link.end = b.transform;
		var lp = new GameObject("Point").AddComponent<LinePoint>();
		lp.start = a.transform;
		lp.end = b.transform;

		GameObject skin = Inactive("Skin");
		skin.AddComponent<Rigidbody2D>();
		skin.AddComponent<SoftObject>();
		var soft = skin.AddComponent<SoftSprite>();
		soft.Face = Face();
		soft.Scale = new Vector2(1f, 2f);
		// Face and Scale are set while Skin is inactive, so the mesh built on waking already uses
		// them.
		skin.SetActive(true);

		Frames(1);
		Assert.False(hl.enabled);
		Vector2[] pts = edge.points;
		Assert.Equal(5, pts.Length);
		// seg 4 gives five samples on a half cosine from (0, 0) to (2, 1): x steps by 0.5 and y is
		// 0.5 - 0.5 cos(πj/4), so j = 2 gives (1, 0.5).
		for (int j = 0; j < 5; j++) Near(new Vector2(0.5f * j, 0.5f - 0.5f * Mathf.Cos(Mathf.PI * j / 4f)), pts[j]);
		Mesh m = hill.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(10, m.vertices.Length);
		Near(new Vector3(1f, 0.3f, 0f), m.vertices[5]);
		// Ten vertices are two per sample, and 24 indices are four segments of two triangles each.
		Assert.Equal(24, m.triangles.Length);
		// a at the origin and b at (3, 4) are 5 apart, so (0.6, 0.8) is one unit from a toward b.
		Near(new Vector3(0.6f, 0.8f, 0f), lp.transform.position);
		b.transform.position = new Vector3(6f, -1f, 0f);
		Frames(1);
		Near(Vector3.zero, rope.GetPosition(0));
		Near(new Vector3(6f, -1f, 0f), rope.GetPosition(2));

		// No MeshFilter or MeshRenderer was added to Skin, so the ones read here were created by
		// the soft components.
		Vector3[] v = skin.GetComponent<MeshFilter>().sharedMesh.vertices;
		Assert.Equal(8, v.Length);
		Near(new Vector3(0.64f, 0.64f, 0f), v[3]);
		Near(new Vector3(-0.64f, -0.64f, 0f), v[4]);
		Assert.Same(soft.Face.texture, skin.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);

		// Bare is active from the start, so SoftSprite wakes with no Face; ForceUpdate after
		// setting it must still give the material the new texture.
		var bare = new GameObject("Bare");
		bare.AddComponent<SoftObject>();
		var later = bare.AddComponent<SoftSprite>();
		later.Face = Face();
		later.ForceUpdate();
		Assert.Same(later.Face.texture, bare.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);
	}

	[Fact] // MazeGenerate leaves every free cell joined to the bottom row, the top row reached; blocks near the player flash, far ones stay clear.
	public void Maze_LeavesJoinedPathsAndFlashesNearThePlayer()
	{
		GameObject block = Inactive("Block");
		block.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		block.AddComponent<BoxCollider2D>();
		block.AddComponent<SpriteRenderer>();
		block.AddComponent<MazeBlock>();
		var maze = new GameObject("Maze").AddComponent<MazeGenerate>();
		maze.block = EngineHost.MakePrefab(block);
		maze.row = 12;
		maze.col = 7;
		maze.Generate();

		// Each block removes its own cell from the full 7 by 12 grid, found by doubling its local
		// position because blocks sit half a unit apart; a failed Remove means a block off the
		// grid or two blocks on one cell.
		var free = new HashSet<(int x, int y)>();
		for (int x = 0; x < 7; x++) for (int y = 0; y < 12; y++) free.Add((x, y));
		foreach (Transform t in maze.transform)
			Assert.True(free.Remove((Mathf.RoundToInt(t.localPosition.x * 2f), Mathf.RoundToInt(t.localPosition.y * 2f))));
		// Of the 84 cells at least one holds a block, and at least 12 stay open, as a
		// bottom-to-top path needs.
		Assert.InRange(free.Count, 12, 83);
		Assert.Contains((3, 0), free);
		// Breadth-first search from every open bottom cell over the four side neighbours;
		// reach.Add is false for a cell already seen, so none is queued twice.
		var reach = new HashSet<(int x, int y)>(free.Where(c => c.y == 0));
		var todo = new Queue<(int x, int y)>(reach);
		while (todo.Count > 0)
		{
			var (x, y) = todo.Dequeue();
			foreach (var n in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) })
				if (free.Contains(n) && reach.Add(n)) todo.Enqueue(n);
		}
		Assert.Equal(free.Count, reach.Count);
		Assert.Contains(free, c => c.y == 11);

		Player(new Vector3(0f, 0f, 0f));
		Frames(70);
		MazeBlock[] blocks = maze.GetComponentsInChildren<MazeBlock>();
		float Alpha(MazeBlock mb) => mb.GetComponent<SpriteRenderer>().color.a;
		// With player and maze at the origin, world distance is distance from the player; a far
		// block must exist so the last check is not run on nothing, and 2.9 to 3.1 is left
		// unchecked as a margin.
		Assert.Contains(blocks, mb => mb.transform.position.magnitude > 3.1f);
		Assert.All(blocks.Where(mb => mb.transform.position.magnitude < 2.9f), mb => Assert.True(Alpha(mb) > 0f));
		Assert.All(blocks.Where(mb => mb.transform.position.magnitude > 3.1f), mb => Assert.Equal(0f, Alpha(mb)));
	}

	/// <summary>
	/// A spawner at (1, 5) with a three-slot pool, the array's length setting the pool size; each
	/// test picks the delay, and LifeTime 2 and initSpeed (1, 2) are what the water checks rely on.
	/// </summary>
	static Water2D_Spawner Spawner(float delay)
	{
		GameObject drop = Inactive("Drop");
		drop.AddComponent<Rigidbody2D>();
		drop.AddComponent<SpriteRenderer>();
		drop.AddComponent<CircleCollider2D>();
		drop.AddComponent<MetaballParticleClass>().scaleIncrease = 0.6f;
		var s = new GameObject("Water").AddComponent<Water2D_Spawner>();
		s.transform.position = new Vector3(1f, 5f, 0f);
		s.drop = EngineHost.MakePrefab(drop);
		s.WaterDropsObjects = new GameObject[3];
		s.DelayBetweenParticles = delay;
		s.LifeTime = 2f;
		s.initSpeed = new Vector2(1f, 2f);
		return s;
	}

	[Fact] // The spawner pools its drops once, launches one per delay at its place with initSpeed; a drop grows, is sent back after LifeTime and relaunched; the return trigger sends one back.
	public void Water_PooledDropsLaunchGrowAndReturn()
	{
		Water2D_Spawner s = Spawner(0.25f);
		Frames(1);
		GameObject[] drops = s.WaterDropsObjects.ToArray();
		Transform holder = drops[0].transform.parent;
		Assert.Equal(HideFlags.HideInHierarchy, holder.gameObject.hideFlags);
		Assert.Equal(3, holder.childCount);
		Assert.Equal(3, drops.Distinct().Count());
		bool[] Active() => drops.Select(d => d.activeSelf).ToArray();
		Assert.Equal(new[] { true, false, false }, Active());
		Near(s.transform.position, drops[0].transform.position);
		Near(new Vector2(1f, 2f), drops[0].GetComponent<Rigidbody2D>().velocity);
		// 21 frames is 0.35 s, past one 0.25 s delay but not two, so the second slot is now out.
		Frames(20);
		Assert.Equal(new[] { true, true, false }, Active());
		// 36 frames is 0.6 s, past the second delay, so all three are out.
		Frames(15);
		Assert.Equal(new[] { true, true, true }, Active());
		Frames(54);
		Assert.InRange(drops[0].transform.localScale.x, 1.3f, 1.4f);
		drops[0].transform.position = Vector3.zero;
		// 126 frames is 2.1 s, past LifeTime 2, so the first drop has been returned and
		// relaunched: active, small again and back at the spawner.
		Frames(36);
		Assert.True(drops[0].activeSelf);
		Assert.InRange(drops[0].transform.localScale.x, 0.45f, 0.6f);
		Near(s.transform.position, drops[0].transform.position);

		// SendMessage calls the trigger handler directly with the third drop's collider, without
		// physics.
		new GameObject("Return").AddComponent<WaterFlowReturnTrigger>().SendMessage("OnTriggerEnter2D", drops[2].GetComponent<Collider2D>());
		Assert.False(drops[2].activeSelf);
		// The returned drop is deactivated but stays in its slot and under the same holder, so the
		// pool is not rebuilt.
		Assert.Equal(drops, s.WaterDropsObjects);
		Assert.Equal(3, holder.childCount);
	}

	[Fact] // With no delay every drop launches at once; with one, one at a time; StopSpawner restores the last-awoken spawner and ends its loop; Restore the other.
	public void Water_AllAtOnceOrOneByOne_StopRestores()
	{
		Water2D_Spawner all = Spawner(0f);
		Frames(1);
		Assert.All(all.WaterDropsObjects, d => { Assert.True(d.activeSelf); Near(all.transform.position, d.transform.position); });
		Water2D_Spawner one = Spawner(0.25f);
		Frames(1);
		Assert.Equal(1, one.WaterDropsObjects.Count(d => d.activeSelf));
		// StopSpawner is static and acts on the last spawner to wake, here one, zeroing its
		// initSpeed at once.
		Water2D_Spawner.StopSpawner();
		Assert.Equal(Vector2.zero, one.initSpeed);
		// 40 frames later all of one's drops are inactive while all's are untouched, so the stop
		// reached only that spawner.
		Frames(40);
		Assert.All(one.WaterDropsObjects, d => Assert.False(d.activeSelf));
		Assert.All(all.WaterDropsObjects, d => Assert.True(d.activeSelf));
		all.Restore();
		Assert.All(all.WaterDropsObjects, d => Assert.False(d.activeSelf));
	}

	[Fact] // Two spawners with a delay each launch their own drops; a stop and run while the loop waits leaves one loop, one drop per delay.
	public void Water_TwoSpawnersEachLaunchTheirOwn_RestartKeepsOneLoop()
	{
		Water2D_Spawner a = Spawner(0.25f), b = Spawner(0.25f);
		Frames(1);
		Assert.Equal(1, a.WaterDropsObjects.Count(d => d.activeSelf));
		Assert.Equal(1, b.WaterDropsObjects.Count(d => d.activeSelf));
		// b woke last, so the static calls act on it while it waits out its first 0.25 s delay.
		Frames(5);
		Water2D_Spawner.StopSpawner();
		Water2D_Spawner.RunSpawner();
		// At 24 frames, 0.4 s, one loop has launched exactly one more drop; a second loop left
		// running would have added more.
		Frames(18);
		Assert.Equal(2, b.WaterDropsObjects.Count(d => d.activeSelf));
	}

	[Fact] // A light follows the player, a goal pulses in size and colour, a sound plays then its object goes, the cameras fit the screen and the UI shows the main camera's target.
	public void Effects_AndCameras_ChangeTheirState()
	{
		Player(new Vector3(2f, 3f, 0f));
		var light = new GameObject("Light").AddComponent<LightFollowPlayer>();
		light.offset = new Vector3(0f, 0f, -1f);
		light.scale = new Vector3(0.5f, 1f, 1f);
		var goal = new GameObject("Goal");
		var sr = goal.AddComponent<SpriteRenderer>();
		var gs = goal.AddComponent<GoalScale>();
		gs.ToSize = Vector3.one * 2f;
		gs.toColor = Color.red;
		gs.speed = 0.5f;
		GameObject snd = Inactive("Pop");
		var src = snd.AddComponent<AudioSource>();
		// 22050 samples at 44100 Hz is a half-second clip, so 60 frames later its object has had
		// time to go.
		snd.AddComponent<SoundPlayer>().audios = new[] { AudioClip.Create("Pop", 22050, 1, 44100, false) };

		var vcam = new GameObject("CM vcam").AddComponent<CinemachineVirtualCamera>();
		var camObj = new GameObject("Main Camera");
		var cam = camObj.AddComponent<Camera>();
		camObj.AddComponent<AudioSource>();
		camObj.AddComponent<TranslucentImageSource>();
		camObj.AddComponent<MainCamera>().cvc = vcam;
		GameObject uiObj = Child("UI Camera", camObj);
		var ui = uiObj.AddComponent<Camera>();
		ui.orthographicSize = 8f;
		var raw = new GameObject("Main").AddComponent<RawImage>();
		uiObj.AddComponent<UICamera>().main = raw;

		Frames(30);
		// The player at (2, 3, 0) scaled by (0.5, 1, 1) gives (1, 3, 0), and the offset (0, 0, -1)
		// moves it to (1, 3, -1).
		Near(new Vector3(1f, 3f, -1f), light.transform.position);
		// 30 frames at speed 0.5 is a quarter of the way: 0.5 is a quarter of ToSize's 2, and
		// green 0.75 is a quarter of the way from white's 1 to red's 0.
		Near(Vector3.one * 0.5f, goal.transform.localScale);
		Assert.Equal(0.75f, sr.color.g, 3);
		Assert.Equal(5f, cam.orthographicSize, 3);
		Assert.Equal(5f, vcam.m_Lens.OrthographicSize, 3);
		Assert.Equal(5f, ui.orthographicSize, 3);
		// The render target is 0.6 of the 720 by 1280 screen, 432 by 768, and the same texture is
		// drawn by the camera and shown by the UI image.
		Assert.Equal((432, 768), (MainCamera.mainTgt.width, MainCamera.mainTgt.height));
		Assert.Same(MainCamera.mainTgt, cam.targetTexture);
		Assert.Same(MainCamera.mainTgt, raw.texture);

		snd.SetActive(true);
		Assert.True(src.isPlaying);
		Assert.Equal("Pop", SoundPlayer.globalSound);
		Frames(60);
		Assert.False(snd);

		try
		{
			Screen.width = 1280;
			Screen.height = 720;
			Frames(1);
			// In landscape the size is 5 × (720 / 1280)², about 1.582, since 2.8125 is itself 5 ×
			// 720 / 1280.
			Assert.Equal(2.8125f * 720f / 1280f, cam.orthographicSize, 3);
			Assert.Equal(cam.orthographicSize, ui.orthographicSize, 3);
		}
		finally
		{
			Screen.width = 720;
			Screen.height = 1280;
		}
	}

	[Fact] // WaterFlowRenderer hands every setting to its sheet, blits source to destination, and hands on WaterFlowCamera's targets once one exists; the rain-drop renderer likewise.
	public void PostProcess_RenderersHandSettingsToTheirSheets()
	{
		var wf = ScriptableObject.CreateInstance<WaterFlow>();
		FloatParameter[] fs = { wf.ChromaticAbberationStart, wf.ChromaticAbberationOffset, wf.ChromaticAbberationPower, wf.intensity, wf.cutoff, wf.reflect, wf.reflectScaleX, wf.reflectScaleY, wf.reflectOffsetScale, wf.reflectPower };
		string[] names = { "ChromaticAbberationStart", "ChromaticAbberationOffset", "ChromaticAbberationPower", "Intensity", "Cutoff", "Reflect", "ReflectScaleX", "ReflectScaleY", "ReflectOffsetScale", "ReflectPower" };
		// Values 0.05 to 0.5 are all different, so a setting sent under the wrong property name
		// fails its own check.
		for (int i = 0; i < fs.Length; i++) fs[i].value = 0.05f * (i + 1);
		Texture[] texs = { new Texture2D(4, 4, TextureFormat.RGBA32, false), new Texture2D(4, 4, TextureFormat.RGBA32, false), new Texture2D(4, 4, TextureFormat.RGBA32, false) };
		wf.grainTex.value = texs[0];
		wf.vignetteTex.value = texs[1];
		wf.lightTex.value = texs[2];
		wf.color.value = new Color(0.1f, 0.2f, 0.3f, 0.4f);
		var r = new WaterFlowRenderer { settings = wf };
		var source = new RenderTexture(8, 8, 0, RenderTextureFormat.ARGB32);
		var dest = new RenderTexture(8, 8, 0, RenderTextureFormat.ARGB32);
		PostProcessRenderContext Ctx() => new PostProcessRenderContext { source = source, destination = dest, screenWidth = 300, screenHeight = 600 };
		PropertyValues Render()
		{
			PostProcessRenderContext c = Ctx();
			r.Render(c);
			var blit = Assert.Single(c.command.blits);
			Assert.Same(source, blit.source.texture);
			Assert.Same(dest, blit.destination.texture);
			return c.propertySheets.Get(Shader.Find("Hidden/Custom/WaterFlow")).properties;
		}

		PropertyValues p = Render();
		for (int i = 0; i < fs.Length; i++) Assert.Equal(0.05f * (i + 1), p.GetFloat("_" + names[i]));
		Assert.Equal(texs, new[] { p.GetTexture("_GrainTex"), p.GetTexture("_VignetteTex"), p.GetTexture("_LightTex") });
		Assert.Equal(0.3f, p.GetColor("_Color").b);
		Assert.Null(p.GetTexture("_WaterFlowTex"));

		var wcam = new GameObject("WaterFlowCamera");
		Camera cam = wcam.AddComponent<Camera>();
		var wfc = wcam.AddComponent<WaterFlowCamera>();
		Frames(1);
		// The targets follow the 720 by 1280 screen, not the context: half size is 360 by 640 and
		// an eighth is 90 by 160.
		Assert.Equal((360, 640, 90, 160), (wfc.waterFlowTgt.width, wfc.waterFlowTgt.height, wfc.waterColorTgt.width, wfc.waterColorTgt.height));
		Assert.Same(wfc.waterFlowTgt, cam.targetTexture);
		p = Render();
		Assert.Same(wfc.waterFlowTgt, p.GetTexture("_WaterFlowTex"));
		Assert.Same(wfc.waterColorTgt, p.GetTexture("_WaterColorTex"));

		var rain = ScriptableObject.CreateInstance<RealisticRainDrop>();
		rain.fade.value = 0.3f;
		rain.intensity.value = 2f;
		rain.rtQuality.value = 2;
		PostProcessRenderContext rc = Ctx();
		new RealisticRainDropRenderer { settings = rain }.Render(rc);
		PropertyValues rp = rc.propertySheets.Get(Shader.Find("Hidden/RealisticRainDrop")).properties;
		Vector4 pv = rp.GetVector("_Params");
		Assert.Equal((0.3f, 2f, 0f, 0f), (pv.x, pv.y, pv.z, pv.w));
		Texture tmp = rp.GetTexture("_MainTex");
		// With rtQuality 2 the temporary texture is a third of the 300 by 600 context, 100 by 200.
		Assert.Equal((100, 200), (tmp.width, tmp.height));
		// Two blits in order: source into the temporary texture bound as _MainTex, then source to
		// destination.
		Assert.Equal(new Texture[] { source, tmp, source, dest }, rc.command.blits.SelectMany(x => new[] { x.source.texture, x.destination.texture }));
	}

	[Fact] // Paint drops appear one by one in the area, the goal mover starts after the last; drops touched by the player or a star paint, one left past its time is a miss that ends the game.
	public void PaintLevel_DropsPaintOrMissAndEndTheGame()
	{
		TouchBtn.touchEnable = true;
		TestCtrl ply = Player(new Vector3(-20f, 0f, 0f));
		var fin = new GameObject("LevelFinish");
		var anim = fin.AddComponent<Animator>();
		var lf = fin.AddComponent<LevelFinish>();
		lf.levelStat = new GameObject("LevelStat");
		lf.levelHUD = new GameObject("HUD");
		var retry = new GameObject("Retry");
		retry.AddComponent<Button>();
		retry.AddComponent<LevelRetry>();
		var star = new GameObject("Star");
		star.AddComponent<TrailRenderer>();
		star.AddComponent<ParticleSystem>();
		GameObject starItem = Child("Item", star);
		starItem.AddComponent<StarItem>();
		var starCol = starItem.AddComponent<CircleCollider2D>();

		GameObject d = Inactive("PaintDrop");
		d.AddComponent<CircleCollider2D>().isTrigger = true;
		d.AddComponent<ParticleSystem>();
		d.AddComponent<TweenScale>().enabled = false;
		d.AddComponent<GameOver>().checkGameOverTime = -1f;
		Child("Drop", d).AddComponent<SpriteRenderer>();
		var pm = d.AddComponent<PaintMaterial>();
		pm.drops = new[] { Face() };
		pm.time = 2f;
		pm.paintEffect = Child("PaintFx", d).AddComponent<ParticleSystem>();
		pm.missEffect = Child("MissFx", d).AddComponent<ParticleSystem>();
		var mover = new GameObject("GoalMover").AddComponent<ItemMover>();
		mover.StartMove = false;
		var gen = new GameObject("PaintGenerate").AddComponent<PaintDropGenerate>();
		gen.dropPrefab = EngineHost.MakePrefab(d);
		gen.generateAreaOffset = new Vector3(1f, 2f, 0f);
		gen.generateAreaSize = new Vector3(4f, 2f, 0f);
		gen.totGenereate = 3;
		gen.generateMaxTime = 0.5f;
		gen.generateMinTime = 0.1f;
		gen.goal = mover;

		Frames(1);
		gen.Work();
		Frames(25);
		Assert.Equal(0, gen.transform.childCount);
		Frames(15);
		Assert.Equal(1, gen.transform.childCount);
		Assert.False(mover.StartMove);
		Frames(40);
		PaintMaterial[] drops = gen.GetComponentsInChildren<PaintMaterial>();
		Assert.Equal(3, drops.Length);
		Assert.True(mover.StartMove);
		Assert.All(drops, p =>
		{
			Vector3 at = p.transform.position;
			// Offset (1, 2) with size (4, 2) spans x 1 ± 2 and y 2 ± 1, so drops land in x -1 to 3
			// and y 1 to 3, at z -0.1.
			Assert.InRange(at.x, -1f, 3f);
			Assert.InRange(at.y, 1f, 3f);
			Assert.Equal(-0.1f, at.z, 3);
		});

		// The player's collider touches the first drop and the star's the second; the third is
		// left to outlast its time of 2 s.
		drops[0].SendMessage("OnTriggerEnter2D", ply.charCol);
		drops[1].SendMessage("OnTriggerEnter2D", starCol);
		Frames(60);
		Assert.True(TouchBtn.touchEnable);
		Frames(60);
		// Every drop ends with its collider off; the two touched ones play the paint effect, and
		// only the third plays the miss effect and flags GameOver.
		for (int i = 0; i < 3; i++)
		{
			Assert.False(drops[i].GetComponent<Collider2D>().enabled);
			Assert.Equal(i < 2, drops[i].paintEffect.isPlaying);
			Assert.Equal(i == 2, drops[i].missEffect.isPlaying);
			Assert.Equal(i == 2, drops[i].GetComponent<GameOver>().gameOver);
		}
		Assert.False(TouchBtn.touchEnable);
		Assert.False(lf.levelHUD.activeSelf);
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("GameOverIn"));
	}
}
