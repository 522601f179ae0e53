/*
 * Drives a crane's animator, movement and a Camera3D from the main player's input. An up-key press
 * or touch, at most every 0.3 s, fires the "action" trigger; in "Fly" states it also boosts speed
 * and starts a camera shake. While flying, the crane turns toward the side of the screen the main
 * player is on, and the camera eases toward its yaw, a set pitch, offset and field of view. Once
 * every Area3D in `ray` reports Finish, rain stops, goals start moving and clouds turn white.
 */
using System;
using UnityEngine;

public class RedCrownedCraneControl : MonoBehaviour
{
	private void Start()
	{
		this.pointStart.enabled = true;
		this.pointEnd.enabled = false;
		this.anim = base.GetComponent<Animator>();
		this.flyEffect = base.GetComponentsInChildren<ParticleSystem>();
		this.curSpeed = this.speed;
		this.effectPlayer = base.GetComponent<EffectAnimPlayer>();
		this.windSound = base.GetComponent<AudioSource>();
	}

	private void Update()
	{
		if (this.rain != null && this.rain.isPlaying)
		{
			// The scan stops at the first unfinished ray; an empty array counts as all finished on
			// the first frame.
			bool allRaysCleared = true;
			int i = 0;
			while (i < this.ray.Length)
			{
				if (!this.ray[i].Finish())
				{
					allRaysCleared = false;
					break;
				}
				i++;
			}
			if (allRaysCleared)
			{
				GoalMgr.AllStartMove();
				this.rain.Stop();
				// Nulling `rain` makes this block run only once.
				this.rain = null;
				for (int j = 0; j < this.cloud.Length; j++)
				{
					ParticleSystem.MainModule main = this.cloud[j].main;
					main.startColor = new ParticleSystem.MinMaxGradient(Color.white);
				}
			}
		}
		AnimatorStateInfo currentAnimatorStateInfo = this.anim.GetCurrentAnimatorStateInfo(0);
		if (PlayerMgr.plyMgr != null)
		{
			this.actionTimer -= Time.deltaTime;
			if (this.actionTimer <= 0f && (TouchBtn.KeyBoard(PlayerMgr.plyMgr.mainPlayer.up) || TouchBtn.TouchTest()))
			{
				if (currentAnimatorStateInfo.IsTag("Fly"))
				{
					// The shift then decays back to zero at 0.2 per second, taking 2.5 s from
					// -0.5.
					CamOffsetShift.x = -0.5f;
					this.cam.shakeOffset = UnityEngine.Random.Range(0.003f, 0.005f);
					shakeLimit = UnityEngine.Random.Range(2f, 5f);
					// The boost decays at 10 per second: with speed 1, the crane goes from 4 back
					// to 1 in 0.3 s.
					this.curSpeed = this.speed * 4f;
				}
				if (!this.anim.IsInTransition(0))
				{
					this.actionTimer = 0.3f;
					if (this.sound != null)
					{
						this.effectPlayer.Effect(this.sound);
					}
					this.anim.SetTrigger("action");
					this.changeState();
				}
			}
			if (currentAnimatorStateInfo.IsTag("Fly"))
			{
				this.curSpeed -= Time.deltaTime * 10f;
				if (this.curSpeed < this.speed)
				{
					this.curSpeed = this.speed;
				}
				float playerOffsetX = MainCamera.mainCam.getPixelPosition(PlayerMgr.plyMgr.mainPlayer.transform.position).x - Screen.width * 0.5f;
				// horSpeed builds by turnSpeed per second toward the player's side and is clamped
				// to [-1, 1]. With turnSpeed 0.1, a swing from 0 to full takes 10 s. Its sign also
				// sets the direction of the yaw turn below.
				this.horSpeed += ((playerOffsetX < 0f) ? (-Time.deltaTime * this.turnSpeed) : 0f);
				this.horSpeed += ((playerOffsetX > 0f) ? (Time.deltaTime * this.turnSpeed) : 0f);
				if (this.horSpeed > 1f)
				{
					this.horSpeed = 1f;
				}
				else if (this.horSpeed < -1f)
				{
					this.horSpeed = -1f;
				}
				this.anim.SetFloat("Blend", this.horSpeed);
				Vector3 localEulerAngles = base.transform.localEulerAngles;
				if (this.horSpeed < 0f)
				{
					localEulerAngles.y -= Time.deltaTime * this.rotSpeed;
				}
				else if (this.horSpeed > 0f)
				{
					localEulerAngles.y += Time.deltaTime * this.rotSpeed;
				}
				base.transform.localEulerAngles = localEulerAngles;
				base.transform.position += base.transform.forward * (Time.deltaTime * this.curSpeed);
			}
			else if (currentAnimatorStateInfo.IsTag("Walk"))
			{
				base.transform.position += base.transform.forward * (Time.deltaTime * this.curSpeed);
			}
		}
		if (!currentAnimatorStateInfo.IsTag("Site"))
		{
			if (CamOffsetShift.x > 0f)
			{
				CamOffsetShift.x -= Time.deltaTime * 0.2f;
				if (CamOffsetShift.x < 0f)
				{
					CamOffsetShift.x = 0f;
				}
			}
			else if (CamOffsetShift.x < 0f)
			{
				CamOffsetShift.x += Time.deltaTime * 0.2f;
				if (CamOffsetShift.x > 0f)
				{
					CamOffsetShift.x = 0f;
				}
			}
			// A Lerp with t = 0.99 toward the current value moves 1% of the way to the target each
			// frame, so the easing speed depends on frame rate.
			this.cam.lookatOffset = Vector3.Lerp(this.CamOffset + CamOffsetShift, this.cam.lookatOffset, 0.99f);
			this.cam.cam.fieldOfView = Mathf.Lerp(this.CamFOV, this.cam.cam.fieldOfView, 0.99f);
		}
		if (currentAnimatorStateInfo.IsTag("Fly"))
		{
			float yaw = base.transform.localEulerAngles.y;
			// Wraps yaw to the near side of the camera's angle. A crane at 350 and camera at 10
			// differ by 340, so yaw becomes -10 and the camera eases across 0 instead of the long
			// way round.
			if (Mathf.Abs(yaw - this.cam.yaw) > 180f)
			{
				if (yaw > 0f)
				{
					yaw -= 360f;
				}
				else if (yaw < 0f)
				{
					yaw = 360f + yaw;
				}
			}
			this.cam.yaw = Mathf.Lerp(yaw, this.cam.yaw, 0.99f);
			this.cam.pitch = Mathf.Lerp(this.flyPitch, this.cam.pitch, 0.99f);
			if (this.cam.shakeOffset > 0f)
			{
				// A shake decays at 0.0025 per second, so 0.004 lasts 1.6 s. Once it reaches zero,
				// noShakeTimer counts until shakeLimit and then starts a new, smaller shake.
				this.cam.shakeOffset -= 0.0025f * Time.deltaTime;
				if (this.cam.shakeOffset < 0f)
				{
					this.cam.shakeOffset = 0f;
					return;
				}
			}
			else
			{
				this.noShakeTimer += Time.deltaTime;
				if (this.noShakeTimer > shakeLimit)
				{
					this.noShakeTimer = 0f;
					this.cam.shakeOffset = UnityEngine.Random.Range(0.001f, 0.003f);
					shakeLimit = UnityEngine.Random.Range(2f, 5f);
				}
			}
		}
	}

	private void changeState()
	{
		// Read right after SetTrigger, so this tests the state the crane was in when the action
		// was pressed. Only leaving "Run" swaps the PointTransforms and toggles each flight
		// particle system.
		if (this.anim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
		{
			this.pointStart.enabled = false;
			this.pointEnd.enabled = true;
			if (this.windSound != null)
			{
				this.windSound.Play();
			}
			for (int i = 0; i < this.flyEffect.Length; i++)
			{
				if (!this.flyEffect[i].isPlaying)
				{
					this.flyEffect[i].Play();
				}
				else
				{
					this.flyEffect[i].Stop();
				}
			}
		}
	}

	public Vector3 CamOffset = Vector3.zero;

	private Vector3 CamOffsetShift = Vector3.zero;

	public float CamFOV = 90f;

	private ParticleSystem[] flyEffect;

	public float speed = 1f;

	public float rotSpeed = 1f;

	public float turnSpeed = 0.1f;

	public float flyPitch = 10f;

	public UnityEngine.Object sound;

	private Animator anim;

	public Camera3D cam;

	private float curSpeed;

	public PointTransform pointStart;

	public PointTransform pointEnd;

	private EffectAnimPlayer effectPlayer;

	private AudioSource windSound;

	public Area3D[] ray;

	public ParticleSystem rain;

	public ParticleSystem[] cloud;

	private float horSpeed;

	private float noShakeTimer;

	private float actionTimer;

	private float shakeLimit = 2f;
}
