/*
 * Exercises the game's mechanism components against the hosted engine: screenshots, scene cycling
 * on a held click, a ping-pong mover, levers and breakers, flies, and the crane. Each test starts
 * from the fresh run that GameTest sets up, builds its objects with Add and advances time with
 * Frames at 1/60 s a frame. Input comes from Input.SetKey, or from SendMessage calling physics
 * callbacks directly with no real contact. Tests that may log route Console.Error into a
 * StringWriter and restore it before asserting that no exception was written.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MechanismTests : GameTest
{
	/// <summary>
	/// Parents the object before setting its world position, so the position holds with or without
	/// a parent. It returns the added component, and callers reach the object through its
	/// gameObject.
	/// </summary>
	static T Add<T>(string name, Vector3 at, Transform parent = null) where T : Component
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.position = at;
		return g.AddComponent<T>();
	}

	/// <summary>
	/// Reads the image size from the IHDR chunk. The 8-byte signature carries "PNG" at bytes 1-3,
	/// and the chunk's 4-byte length and tag come next, which puts the width at bytes 16-19 and the
	/// height at 20-23.
	/// </summary>
	static (int, int) PngSize(string file)
	{
		byte[] b = File.ReadAllBytes(file);
		Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(b, 1, 3));
		// The values are big-endian, so bytes 00 00 02 80 give a width of 640.
		return (b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
	}

	[Fact] // Shot writes ScreenShot<date>.png under path; Space held writes shot_<time>.png at twice the screen size.
	public void ScreenShotsWritePngFiles()
	{
		var s = Add<ScreenShot>("Shot", Vector3.zero);
		s.path = dataPath;
		// A second screenshot component on the same object, which reacts to the held Space key.
		s.gameObject.AddComponent<screenshot>();
		// Two frames let both components start, and nothing may be written before a shot is asked
		// for.
		Frames(2);
		Assert.Empty(Directory.GetFiles(dataPath, "*.png"));
		ScreenShot.g_shot.Shot();
		// The shot call and the held key take effect in the same frame, so Time.time after that
		// frame names the doubled shot.
		Input.SetKey(KeyCode.Space, true);
		Frames(1);
		string shot = Assert.Single(Directory.GetFiles(dataPath, "ScreenShot*.png"));
		Assert.StartsWith("ScreenShot" + System.DateTime.Now.Year, Path.GetFileName(shot));
		Assert.Equal((Screen.width, Screen.height), PngSize(shot));
		Assert.Equal((Screen.width * 2, Screen.height * 2), PngSize(Path.Combine(dataPath, "shot_" + Time.time + ".png")));
	}

	[Fact] // A click held over 1 s after a load goes to the next scene, wrapping; one instance survives.
	public void HeldClickLoadsTheNextSceneKeepingOneInstance()
	{
		// Three scenes are registered. Each closure copies i into n so that it names its own
		// level.
		for (int i = 0; i < 3; i++)
		{
			int n = i;
			EngineHost.RegisterScene(() => { new GameObject("Level" + n); new GameObject("Clicker").AddComponent<ClickForNextScene>(); });
		}
		// 90 frames is 1.5 s after the load, past the 1 s the click has to wait.
		SceneManager.LoadScene(0);
		Frames(90);
		ClickForNextScene first = ClickForNextScene.instance;
		Assert.NotNull(GameObject.Find("Level0"));
		Input.SetKey(KeyCode.Mouse0, true);
		Frames(1);
		// After the first frame with the button down, scene 1 is loading. From there the order
		// runs 2, 0, 1, so the index wraps from the last scene back to 0.
		int prev = 1;
		foreach (int n in new[] { 2, 0, 1 })
		{
			Assert.NotNull(GameObject.Find("Level" + prev));
			Frames(2);
			// Two frames after a load, the instance carried over is the only one left, because
			// copies from the new scene are gone.
			Assert.Same(first, Assert.Single(Object.FindObjectsOfType<ClickForNextScene>()));
			int f = 2;
			// Counts frames until the previous level unloads. The cap of 90 stops the loop if the
			// level never unloads.
			while (GameObject.Find("Level" + prev) != null && f < 90) { Frames(1); f++; }
			// About 60 frames is 1 s at 60 frames a second, the hold needed after each load.
			Assert.InRange(f, 60, 62);
			Assert.NotNull(GameObject.Find("Level" + n));
			prev = n;
		}
	}

	[Fact] // With no scene in the build a held click only logs a warning.
	public void HeldClickWithNoScenesOnlyWarns()
	{
		// Stderr is captured so that the warning can be checked. It is restored before the asserts
		// so that later output reaches the console again.
		TextWriter old = System.Console.Error, err = new StringWriter();
		System.Console.SetError(err);
		new GameObject("Clicker").AddComponent<ClickForNextScene>();
		Input.SetKey(KeyCode.Mouse0, true);
		Frames(70);
		System.Console.SetError(old);
		Assert.Contains("Warning: No scenes to load", err.ToString());
		Assert.DoesNotContain("Exception", err.ToString());
	}

	[Fact] // ItemMover goes from its middle to one end, back to the other, and again, never past them.
	public void ItemMoverPingPongsBetweenItsEnds()
	{
		// Starting at y 5, the mover's ends are y 4 and 6. Its 300 frames cover 5 s.
		var m = Add<ItemMover>("Platform", new Vector3(0f, 5f, 0f));
		var ys = new List<float>();
		for (int i = 0; i < 300; i++) { Frames(1); ys.Add(m.transform.position.y); }
		// The 0.001 tolerance allows for float drift. Requiring top > 0 proves the mover did not
		// start at an end, and each later search starts from the previous hit.
		int top = ys.FindIndex(y => y >= 5.999f), bottom = ys.FindIndex(top, y => y <= 4.001f);
		Assert.True(top > 0 && bottom > top && ys.FindIndex(bottom, y => y >= 5.999f) > bottom);
		Assert.All(ys, y => Assert.InRange(y, 4f, 6f));
	}

	[Fact] // A lever at its lower limit runs its workers; a breaker drops a mover and hands on to the next; a joint breaks; a collider without a sprite toggles; a rising rope segment speeds up what it touches.
	public void MechanismsToggleBreakAndHandOn()
	{
		TextWriter old = System.Console.Error, err = new StringWriter();
		System.Console.SetError(err);
		TestCtrl p = Player(new Vector3(3f, 0f, 0f));
		var joint = Add<HingeJoint2D>("Lever", Vector3.zero);
		// Motor torque of 100, which the lever raises to 10000 once it hits its lower limit.
		joint.motor = new JointMotor2D { motorSpeed = 50f, maxMotorTorque = 100f };
		var lever = joint.gameObject.AddComponent<HingeJointTrigger>();
		var phys = Add<BoxCollider2D>("Box", new Vector3(1f, 0f, 0f)).gameObject.AddComponent<Rigidbody2D>().gameObject.AddComponent<OWPhysics>();
		phys.leftBottom = new Vector2(-2f, -2f);
		var item = Add<GoalItem>("Item", Vector3.zero, new GameObject("Goal").transform);
		item.canFetch = false;
		var fetch = item.gameObject.AddComponent<OWGoalCanFatch>();
		var sound = Add<AudioSource>("Sound", Vector3.zero);
		// A one-second mono clip at 44100 Hz, so isPlaying can become true.
		sound.clip = AudioClip.Create("s", 44100, 1, 44100, false);
		var mover = Add<ItemMover>("Platform", Vector3.zero);
		var ow = mover.gameObject.AddComponent<OWMover>();
		// Moving up, the mover gains 1 unit over 60 frames once the lever runs it.
		ow.moveDir = Vector3.up;
		(lever.works, lever.loop, lever.done) = (new OperateWorker[] { phys, fetch }, new OperateWorker[] { sound.gameObject.AddComponent<OWSound>() }, new OperateWorker[] { ow });
		var block = Add<ItemMover>("Block", new Vector3(0f, 3f, 0f));
		block.gameObject.AddComponent<Rigidbody2D>();
		block.gameObject.AddComponent<BoxCollider2D>();
		var breaker = Add<BoxCollider2D>("Branch", Vector3.zero);
		breaker.gameObject.AddComponent<EffectBreaker>();
		// Next starts at x -3 and must reach x 3 after the hand-off.
		block.next = Add<ItemMover>("Next", new Vector3(-3f, 2f, 0f));
		block.next.StartMove = false;
		var rope = Add<HingeJoint2D>("Rope", Vector3.zero);
		rope.gameObject.AddComponent<JointBreaker>();
		var shown = Add<BoxCollider2D>("Shown", Vector3.zero);
		// With a showTime of 0.1 s, the collider is off again after 10 frames, about 0.17 s.
		shown.gameObject.AddComponent<itemCollision>().showTime = 0.1f;
		var seg = Add<Rigidbody2D>("Seg", Vector3.zero);
		seg.gameObject.AddComponent<RopeSeg>();
		// Before the limit is reached, none of the workers has run.
		Frames(10);
		Assert.False(shown.enabled);
		Assert.False(phys.GetComponent<Collider2D>().enabled || phys.GetComponent<Rigidbody2D>().simulated || item.canFetch || sound.isPlaying);
		joint.limitState = JointLimitState2D.LowerLimit;
		Frames(1);
		Assert.True(phys.GetComponent<Collider2D>().enabled && phys.GetComponent<Rigidbody2D>().simulated && item.canFetch && sound.isPlaying);
		Assert.Equal(10000f, joint.motor.maxMotorTorque);
		// The ItemMover is disabled, and the OWMover moves the platform from here on.
		Assert.False(mover.enabled);
		float y = mover.transform.position.y;
		Frames(60);
		Assert.Equal(y + 1f, mover.transform.position.y, 1);

		// SendMessage calls the trigger callback directly, with no physics contact needed.
		breaker.SendMessage("OnTriggerEnter2D", block.GetComponent<Collider2D>());
		Assert.False(breaker.enabled);
		Assert.Equal(RigidbodyType2D.Dynamic, block.rigid.bodyType);
		Assert.InRange(block.rigid.totalTorque, 10f, 100f);
		Vector3 at = block.transform.position;
		Frames(30);
		// The block stays still for 30 frames after it drops, while Next moves on.
		Assert.Equal(at, block.transform.position);
		Assert.True(block.next.StartMove);
		Assert.Equal(3f, block.next.transform.position.x, 3);

		// The rope ignores a collider that is not the player's and is disabled by the player's.
		rope.SendMessage("OnTriggerEnter2D", phys.GetComponent<Collider2D>());
		Assert.True(rope.enabled);
		rope.SendMessage("OnTriggerEnter2D", p.GetComponent<Collider2D>());
		Assert.False(rope.enabled);

		// The segment moves up, and it boosts only what has a rigidbody. The ground has none, and
		// the ball's speed of 1 becomes 1.1, a gain of 10%.
		seg.velocity = Vector2.up;
		seg.SendMessage("OnCollisionStay2D", new Collision2D(Add<BoxCollider2D>("Ground", Vector3.zero)));
		var ball = Add<Rigidbody2D>("Ball", Vector3.zero);
		ball.velocity = Vector2.up;
		seg.SendMessage("OnCollisionStay2D", new Collision2D(ball.gameObject.AddComponent<CircleCollider2D>()));
		Assert.Equal(1.1f, ball.velocity.y, 3);
		System.Console.SetError(old);
		Assert.DoesNotContain("Exception", err.ToString());
	}

	[Fact] // Flies hover, attack one a second and a hit drops one with the player's speed; a butterfly sways.
	public void FliesAttackOneByOneAndDropWhenHit()
	{
		TestCtrl p = Player(Vector3.zero);
		TouchBtn.touchEnable = true;
		var mgr = Add<FlysMgr>("Flys", Vector3.zero);
		// A 1x1 sprite that a hit fly must show.
		Sprite done = Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, false), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
		var fs = new Flys[2];
		for (int i = 0; i < 2; i++)
		{
			// The flies start at x -2 and 2, at a height of 4.
			var r = Add<SpriteRenderer>("Fly" + i, new Vector3(4f * i - 2f, 4f, 0f), mgr.transform);
			r.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
			r.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			fs[i] = r.gameObject.AddComponent<Flys>();
			fs[i].animDone = done;
		}
		var fly = Add<Animator>("Butterfly", Vector3.zero);
		fly.gameObject.AddComponent<ButterFlyInWind>();
		Frames(1);
		// Work starts the flies. After 30 frames the first has left x -2 but is still only
		// hovering.
		mgr.Work();
		Frames(30);
		Assert.NotEqual(-2f, fs[0].transform.position.x);
		Assert.False(fs[0].flying);
		// At 70 frames (about 1.17 s) the first fly attacks, and at 130 frames the second does.
		Frames(40);
		Assert.True(fs[0].flying && !fs[1].flying);
		Frames(60);
		Assert.True(fs[1].flying);
		Frames(120);
		Assert.True((fs[0].transform.position - Vector3.up).magnitude < 1f);

		Rigidbody2D b = p.charCol.attachedRigidbody;
		// The player's velocity of (3, 1) passes to the hit fly, and the player's body is stopped.
		b.velocity = new Vector2(3f, 1f);
		fs[0].SendMessage("OnTriggerEnter2D", p.charCol);
		Assert.False(fs[0].flying);
		Assert.Equal(RigidbodyType2D.Dynamic, fs[0].GetComponent<Rigidbody2D>().bodyType);
		Assert.Same(done, fs[0].GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(new Vector2(3f, 1f), fs[0].GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(Vector2.zero, b.velocity);

		Assert.True(fly.GetCurrentAnimatorStateInfo(0).IsName("fly"));
		// After 251 frames, about 4.18 s, sin is near -0.87 and the angle reads about 347. Adding
		// 360 maps the negative swing into Unity's 0-360 range.
		Assert.Equal(Mathf.Sin(Time.time) * 15f + 360f, fly.transform.localEulerAngles.z, 1);
	}

	[Fact] // The crane walks with the camera behind it, an action while running moves it to its end points; cleared rays stop the rain and start the goals.
	public void CraneWalksCameraFollowsAndClearedRaysStartGoals()
	{
		Player(Vector3.zero);
		TouchBtn.touchEnable = true;
		var crane = Add<Animator>("Crane", Vector3.zero);
		var c = crane.gameObject.AddComponent<RedCrownedCraneControl>();
		var wind = crane.gameObject.AddComponent<AudioSource>();
		wind.clip = AudioClip.Create("wind", 44100, 1, 44100, false);
		var wings = Add<ParticleSystem>("Wings", Vector3.zero, crane.transform);
		var cam = Add<Camera>("Cam3D", new Vector3(0f, 0f, -5f));
		c.cam = cam.gameObject.AddComponent<Camera3D>();
		c.cam.lookat = crane.transform;
		// Each point pairs the crane's origin with a tip 1 unit to its right and has one collider.
		PointTransform Point(string n)
		{
			var pt = Add<PointTransform>(n, Vector3.zero);
			(pt.cam, pt.canvas, pt.points2D) = (cam, new GameObject(n + "Canvas").transform, new Vector3[2]);
			pt.points3D = new[] { crane.transform, Add<Transform>(n + "Tip", Vector3.right, crane.transform) };
			pt.colliders = new[] { new GameObject(n + "Collider").transform };
			return pt;
		}
		(c.pointStart, c.pointEnd) = (Point("Start"), Point("End"));
		var body = crane.gameObject.AddComponent<Collider>();
		c.ray = new[] { Add<Collider>("Ray0", Vector3.zero).gameObject.AddComponent<Area3D>(), Add<Collider>("Ray1", Vector3.zero).gameObject.AddComponent<Area3D>() };
		ParticleSystem rain = c.rain = Add<ParticleSystem>("Rain", Vector3.zero);
		rain.Play();
		c.cloud = new[] { Add<ParticleSystem>("Cloud", Vector3.zero) };
		// The MainModule struct writes through to the particle system, so this copy reads the live
		// colour at the end of the test.
		ParticleSystem.MainModule cloud = c.cloud[0].main;
		cloud.startColor = Color.black;
		var mover = Add<ItemMover>("Goal0", Vector3.zero, Add<GoalMgr>("Goals", Vector3.zero).transform);
		mover.StartMove = false;
		Add<GoalItem>("Item", Vector3.zero, mover.transform);
		Frames(1);
		Assert.True(c.pointStart.enabled && !c.pointEnd.enabled);

		crane.CrossFade("Walk", 0f);
		Input.SetKey(KeyCode.Space, true);
		// Walking with Space held for 60 frames moves the crane 1 unit in z, and the camera stays
		// 5 units behind.
		Frames(60);
		Assert.Equal(1f, crane.transform.position.z, 2);
		Assert.Equal(crane.transform.position - new Vector3(0f, 0f, 5f), cam.transform.position);
		Assert.True(c.pointStart.enabled && !c.pointEnd.enabled && !wings.isPlaying);
		Vector3[] p2 = c.pointStart.points2D;
		Assert.True(p2[0] == Vector3.zero && p2[1].x > 0f);
		// The collider sits halfway between the two projected points.
		Assert.Equal(p2[1] * 0.5f, c.pointStart.colliders[0].position);
		crane.CrossFade("Run", 0f);
		// Running switches from the start point to the end point and starts the wings and the
		// wind.
		Frames(20);
		Assert.True(!c.pointStart.enabled && c.pointEnd.enabled && wings.isPlaying && wind.isPlaying);

		// Clearing one ray keeps the rain going. Clearing both stops it, starts the goal movers
		// and whitens the cloud.
		c.ray[0].SendMessage("OnTriggerEnter", body);
		Frames(1);
		Assert.True(rain.isPlaying && !mover.StartMove);
		c.ray[1].SendMessage("OnTriggerEnter", body);
		Frames(1);
		Assert.True(!rain.isPlaying && mover.StartMove);
		Assert.Equal(Color.white, cloud.startColor.color);

		// Flying, the player left of the screen's centre: the crane turns left past yaw 0 and the camera's yaw follows it below 0.
		Input.SetKey(KeyCode.Space, false);
		// A main camera at x 5 leaves the player at x 0, left of the screen's centre.
		var main = Add<Camera>("Main Camera", new Vector3(5f, 0f, -10f)).gameObject;
		main.AddComponent<AudioSource>();
		main.AddComponent<MainCamera>().cvc = new GameObject("CM vcam").AddComponent<CinemachineVirtualCamera>();
		// At 90 degrees a second, the 60 frames allow a 90-degree turn.
		c.rotSpeed = 90f;
		crane.CrossFade("Fly", 0f);
		Frames(60);
		// A yaw between 180 and 359 shows that the turn went left past 0 and wrapped.
		Assert.InRange(crane.transform.localEulerAngles.y, 180f, 359f);
		Assert.True(c.cam.yaw < -1f);
	}
}
