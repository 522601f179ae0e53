/*
 * Drives one soft-body character, either the player or a bot, through its Rigidbody2D using
 * keyboard, touch or AIBase input. Each Update turns input into a ramped horizontal speed and an
 * optional jump, then derives water state from the touch flags. TestTrigger sets those flags
 * during physics and LateUpdate clears touch. A skin change resizes the sprite, the soft body,
 * both colliders and the name label together. Buffs are child SkillBuff objects loaded by skill id
 * and notified on every jump.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TestCtrl : MonoBehaviour
{
	public enum Camp : int
	{
		monster = 0,
		red,
		blue
	}

	/// <summary>
	/// Reset clears only time and the per-level counters; camp, goals, stars and fellows are kept.
	/// </summary>
	public struct Stat
	{
		public Camp camp;
		public float time;
		public int goals;
		public int stars;
		public int fellows;
		public int lvlgoals;
		public int lvlstars;
		public int lvlfellows;
		public void Reset()
		{
			time = 0;
			lvlgoals = 0;
			lvlstars = 0;
			lvlfellows = 0;
		}
	}
	public Stat stat;

	public float accelerate = 3;
	public float hSpeed = 3;
	public float vSpeed = 7;
	public float nameOffset = 0.15f;

	/// <summary>
	/// These base speed scales are replaced on every skin change, while the buff scales multiply on
	/// top of them.
	/// </summary>
	protected float hSpeedScale = 1;
	protected float vSpeedScale = 1;
	[System.NonSerialized]
	public float buffHSpeedScale = 1;
	[System.NonSerialized]
	public float buffVSpeedScale = 1;

	public bool bot;
	[System.NonSerialized]
	public bool inWater;

	[System.NonSerialized]
	public bool freeze;

	protected Canvas cav;
	protected RectTransform cavRect;
	[System.NonSerialized]
	public Text text;

	protected Rigidbody2D rigid;

	public KeyCode up = KeyCode.Space;
	public KeyCode left = KeyCode.A;
	public KeyCode right = KeyCode.D;

	[System.NonSerialized]
	public bool touch;
	[System.NonSerialized]
	public bool touchWater;
	[System.NonSerialized]
	public Vector2 touchNor = Vector2.up;

	public delegate void EnterWaterHandler(TestCtrl ply);
	public event EnterWaterHandler OnEnterWater;
	public delegate void LeaveWaterHandler(TestCtrl ply);
	public event LeaveWaterHandler OnLeaveWater;

	public int id;

	private SoftObject soft;
	private SoftSprite sprite;
	private CircleCollider2D ctrlCol;
	public CircleCollider2D charCol;
	[System.NonSerialized]
	public FaceCtrl faces;
	protected SpriteRenderer skin;

	private SoundPlayer sounder;

	/// <summary>
	/// orgDist and orgRadius are captured in Awake, so Reset can return to the starting size.
	/// </summary>
	private float orgDist;

	private float orgRadius;

	private AIBase ai;

	/// <summary>
	/// noOverJump is a jump cooldown in seconds, set to 0.2 after each jump and counted down to
	/// zero.
	/// </summary>
	private float noOverJump = 0;

	public bool isAI { get { return ai != null; } }

	private List<SkillBuff> buffs = new List<SkillBuff>();

	[System.NonSerialized]
	public float curHorSpeed = 0;
	[System.NonSerialized]
	public bool upKey = false;

	void Awake()
	{
		rigid = GetComponentInChildren<Rigidbody2D>();
		soft = GetComponent<SoftObject>();
		sprite = GetComponent<SoftSprite>();
		cav = GetComponentInChildren<Canvas>();
		cavRect = cav.GetComponent<RectTransform>();
		text = GetComponentInChildren<Text>();
		ctrlCol = GetComponent<CircleCollider2D>();
		faces = GetComponentInChildren<FaceCtrl>();
		sounder = GetComponent<SoundPlayer>();
		ai = GetComponent<AIBase>();
		orgDist = soft.Distance;
		orgRadius = ctrlCol.radius;
		// The name label sits nameOffset above the collider radius and is moved again on every
		// skin change.
		cavRect.anchoredPosition = new Vector2(0, orgRadius + nameOffset);
	}

	// Use this for initialization
	void Start()
	{
	}

	public void Face(bool right)
	{
		soft.flip = !right;
		faces.Face(right);
	}

	public void initStat()
	{
		stat.Reset();
		stat.goals = LocalPref.gameData.curGoal;
		stat.stars = LocalPref.gameData.curStar;
		stat.fellows = LocalPref.gameData.curFellow;
		GoalScoreCtrl.UpdateUIGoal();
		StarScoreCtrl.UpdateUIStars();
	}

	public void Reset()
	{
		touch = false;
		touchWater = false;
		inWater = false;
		stat.Reset();
		// Only the size reverts here, because the current mass and speed scales are passed back
		// unchanged.
		ChangeSkin(null, soft.Mass, orgDist, orgRadius, hSpeedScale, vSpeedScale);
		faces.Idle();
	}

	public void ScaleSkin(float d, float s)
	{
		ChangeSkin(null, soft.Mass, soft.Distance + d, ctrlCol.radius + s, hSpeedScale, vSpeedScale);
	}

	public void ChangeSkin(Sprite s, float mass, float ds, float sc, float hs, float vs)
	{
		// Nothing changes unless the given sprite differs from the current face, so a null sprite
		// takes effect only while a face is set.
		if(sprite.Face != s)
		{
			hSpeedScale = hs;
			vSpeedScale = vs;
			if(s != null)
			{
				sprite.Face = s;
			}
			sprite.Scale = new Vector2(sc, sc);
			sprite.ForceUpdate();
			// soft.size takes a diameter, while sc is a radius.
			soft.size = sc * 2;
			soft.Mass = mass;
			soft.Distance = ds;
			soft.ForceUpdate();
			ctrlCol.radius = sc;
			charCol.radius = sc;
			cavRect.anchoredPosition = new Vector2(0, sc + nameOffset);
		}
	}

	// Update is called once per frame
	void Update()
	{
		testInput();
		testInWater();
		if(!inWater && TouchBtn.touchEnable)
			stat.time += Time.deltaTime;
	}

	void LateUpdate()
	{
		// touch is cleared after every frame, so it holds in Update only on frames where
		// TestTrigger set it again.
		touch = false;
	}

	private void testInput()
	{
		if(!freeze)
		{
			noOverJump -= Time.deltaTime;
			if(noOverJump < 0) noOverJump = 0;
			// A bot without an AI stands still.
			if(bot && ai == null)
			{
				rigid.velocity = Vector2.zero;
				curHorSpeed = 0;
				return;
			}

			float hor = 0;

			if(!bot)
			{
				float acc = accelerate * Time.deltaTime;
				// With autoRightMove, ground contact alone pushes the player right and ignores
				// steering.
				if(Level.lvl.autoRightMove && touch && TouchBtn.touchEnable)
				{
					hor += acc;
				}
				else
				{
					hor += TouchBtn.KeyBoard(left) ? -acc : 0;
					hor += TouchBtn.KeyBoard(right) ? acc : 0;
					Vector2 pos = Vector2.zero;
					if(TouchBtn.getTouchPos(out pos))
					{
						if(Level.lvl.centerJump)
						{
							// The touch X is mapped to -1..1 from the screen centre, and hor is
							// set to twice that, replacing the per-frame acceleration. For
							// example, a touch at 750 px on a 1000 px screen gives off 0.5 and hor
							// 1.
							float off = pos.x * 2 / Screen.width - 1;
							if(off > 0)
							{
								hor = off * 2;
							}
							else if(off < 0)
							{
								hor = off * 2;
							}
						}else
						{
							Vector2 selfpos = MainCamera.mainCam.getPixelPosition(transform.position);
							// Otherwise, the offset is measured from the character's own screen
							// position, as a fraction of the screen width.
							float off = (pos.x - selfpos.x) / Screen.width;
							if(off > 0)
							{
								hor = off * 2;
							}
							else if(off < 0)
							{
								hor = off * 2;
							}
						}
					}
				}
			}else if(ai != null)
			{
				float acc = accelerate * Time.deltaTime;
				hor += ai.Input(left) ? -acc : 0;
				hor += ai.Input(right) ? acc : 0;
			}
			Vector2 vel = rigid.velocity;
			if(hor != 0)
			{
				// The speed ramps by hor and is clamped to ±hSpeed.
				curHorSpeed += hor;
				if(curHorSpeed > hSpeed)
				{
					curHorSpeed = hSpeed;
				}
				else if(curHorSpeed <= -hSpeed)
				{
					curHorSpeed = -hSpeed;
				}
			}
			else
			{
				// With no input, the speed decays toward zero at half the acceleration and stops
				// at zero instead of crossing it.
				if(curHorSpeed > 0)
				{
					curHorSpeed -= accelerate * 0.5f * Time.deltaTime;
					if(curHorSpeed < 0) curHorSpeed = 0;
				}
				else
				{
					curHorSpeed += accelerate * 0.5f * Time.deltaTime;
					if(curHorSpeed >= 0) curHorSpeed = 0;
				}
			}

			upKey = false;
			// A jump requires ground contact and an expired cooldown.
			if(touch && noOverJump == 0)
			{
				if(!bot)
				{
					if(!Level.lvl.noJump)
					{
						upKey = TouchBtn.KeyBoard(up);
						if(!upKey) upKey = TouchBtn.TouchTest();
					}
				}else if(ai != null)
				{
					upKey = ai.Input(up);
				}
				if(upKey)
				{
					// Jump speed is the base speed times the skin scale and the buff scale, halved
					// while touching water.
					float v = vSpeed * vSpeedScale * buffVSpeedScale * (touchWater ? 0.5f : 1);
					if(Level.lvl.pushWall)
					{
						// With pushWall, the jump direction is the average of the current heading
						// and the contact normal that TestTrigger stored.
						vel = (vel.normalized + touchNor).normalized * v;
					}
					else
					{
						if(!bot)
						{
							Vector2 pos = Vector2.zero;
							if(TouchBtn.getTouchPos(out pos))
							{
								Vector2 selfpos = MainCamera.mainCam.getPixelPosition(transform.position);
								if((pos - selfpos).magnitude < charCol.radius * 2 * 256)
								{
									// A touch close to the character cancels the upward impulse,
									// but horizontal velocity is still doubled below.
									v = 0;
								}
							}
						}
						vel.y = v;
						vel.x *= 2;
					}
					rigid.velocity = vel;
					noOverJump = 0.2f;
					faces.Jump();
					sounder.Play();
					buffOnJump();
				}
			}

			vel = rigid.velocity;
			float lerpSpeed = curHorSpeed * hSpeedScale * buffHSpeedScale;
			// The target speed overrides the physics velocity when it is faster or points the
			// other way, and it snaps near-zero drift to zero. Otherwise a faster physics speed is
			// kept.
			if(Mathf.Abs(vel.x) < Mathf.Abs(lerpSpeed))
				vel.x = lerpSpeed;
			else if(vel.x * lerpSpeed < 0)
				vel.x = lerpSpeed;
			else if(lerpSpeed == 0 && Mathf.Abs(vel.x) < 0.01f)
				vel.x = 0;
			rigid.velocity = vel;
			// Facing updates only above 0.2, so near-stop motion keeps the last facing.
			if(Mathf.Abs(vel.x) > 0.2f)
				Face(vel.x > 0);
		}
	}

	private void testInWater()
	{
		// Touching water without ground contact enters the water; any ground contact leaves it,
		// and each change raises the matching event once.
		if(touchWater)
		{
			if(touch)
			{
				if(inWater)
				{
					inWater = false;
					faces.Idle();
					if(OnLeaveWater != null)
						OnLeaveWater(this);
				}
			}else
			{
				if(!inWater)
				{
					inWater = true;
					faces.Water();
					if(OnEnterWater != null)
						OnEnterWater(this);
				}
			}
		}else if(touch && inWater)
		{
			inWater = false;
			faces.Idle();
			if(OnLeaveWater != null)
				OnLeaveWater(this);
		}
	}

	protected void buffOnJump()
	{
		for(int j = 0; j < buffs.Count; j++)
		{
			buffs[j].OnJump();
		}
	}

	public void AddBuff(int skillID)
	{
		// An existing buff with the same id is stacked through Add; otherwise the prefab
		// Prefab/SkillBuff plus the id is loaded as a child, and a missing resource is ignored.
		for(int i = 0; i < buffs.Count; i++)
		{
			SkillBuff buff = buffs[i];
			if(buff.skillID == skillID)
			{
				buff.Add();
				return;
			}
		}
		UnityEngine.Object res = Resources.Load("Prefab/SkillBuff" + skillID.ToString());
		if(res != null)
		{
			GameObject ins = (GameObject)Instantiate(res, transform);
			SkillBuff buff = ins.GetComponent<SkillBuff>();
			buffs.Add(buff);
		}
	}

	public void RemoveBuff(int skillID)
	{
		for(int i = 0; i < buffs.Count; i++)
		{
			SkillBuff buff = buffs[i];
			if(buff.skillID == skillID)
			{
				// Only the first matching list entry is removed.
				buffs.Remove(buff);
				return;
			}
		}
	}

	public Vector2 GetVelocity()
	{
		return rigid.velocity;
	}
}
