/*
 * A paint drop that starts enlarged at a random angle, shrinks to a random size and darkens while
 * a timer counts down. It bursts into paint particles when a StarItem, or an object whose parent
 * has a TestCtrl, enters its trigger. If the countdown ends first it bursts as a miss and may
 * raise game over. Start sets up the random look and caches components. Update runs the countdown
 * branch or the fade branch depending on `fade`, and Paint switches between them by resetting the
 * timer and disabling the collider.
 */
using System;
using System.Linq;
using UnityEngine;

public class PaintMaterial : MonoBehaviour
{
	private void Start()
	{
		this.testGameOver = base.GetComponent<GameOver>();
		this.tween = base.GetComponent<TweenScale>();
		this.sprite = base.GetComponentsInChildren<SpriteRenderer>();
		float angle = UnityEngine.Random.Range(-30f, 30f);
		this.tgtScale = UnityEngine.Random.Range(0.4f, 0.8f);
		int dropIdx = UnityEngine.Random.Range(0, this.drops.Length);
		if (this.sprite.Length != 0)
		{
			this.sprite[0].transform.localEulerAngles = new Vector3(0f, 0f, angle);
			// The drop starts at four times its target size when the prefab scale is one. Update
			// then shrinks x at 10 per second, so a 0.5 target reached from 2.0 takes 0.15 s.
			this.sprite[0].transform.localScale *= this.tgtScale * 4f;
			for (int i = 0; i < this.sprite.Length; i++)
			{
				this.sprite[i].sprite = this.drops[dropIdx];
			}
		}
		this.partsys = base.GetComponent<ParticleSystem>();
		this.coll = base.GetComponent<Collider2D>();
		ParticleSystemRenderer particleRenderer = base.GetComponent<ParticleSystemRenderer>();
		if (particleRenderer != null)
		{
			this.mtl = particleRenderer.material;
		}
		this.fade = false;
		// The timer counts down from `time` before painting; Paint resets it to zero and it then
		// counts up during the fade.
		this.timer = this.time;
	}

	private void Update()
	{
		if (this.fade && this.mtl != null)
		{
			Transform parent = base.transform.parent;
			if (parent != null)
			{
				// Sends the parent's z rotation, inverted, to the shader as a 2x2 matrix packed as
				// cos, -sin, sin, cos; the negated parent position goes in as the translation.
				float angle = -parent.eulerAngles.z * Mathf.Deg2Rad;
				Vector4 value;
				value.x = Mathf.Cos(angle);
				value.y = -Mathf.Sin(angle);
				value.z = -value.y;
				value.w = value.x;
				this.mtl.SetVector("_World2Obj", value);
				value = -parent.localPosition;
				this.mtl.SetVector("_W2OTrans", value);
			}
			if (!this.partsys.isPaused)
			{
				this.timer += Time.deltaTime;
				// After 100 s of fading the particle system is paused. The check is skipped once
				// it is paused.
				if (this.timer >= 100f)
				{
					this.partsys.Pause();
				}
			}
		}
		// Requires at least one child SpriteRenderer, since index 0 is read without a length
		// check.
		if (this.sprite[0].enabled)
		{
			if (!this.fade)
			{
				this.timer -= Time.deltaTime;
				if (this.timer < 0f)
				{
					this.timer = 0f;
					if (this.mtl != null)
					{
						this.mtl.SetColor("_Color", new Color(0f, 0f, 0f, 0.5f));
						this.mtl.SetColor("_DarkColor", Color.black);
					}
					this.Paint(true);
					// A missed drop only flags game over while TouchBtn.touchEnable is set.
					if (this.testGameOver != null && TouchBtn.touchEnable)
					{
						this.testGameOver.gameOver = true;
					}
				}
				if (this.sprite.Length != 0)
				{
					float scale = this.sprite[0].transform.localScale.x;
					if (scale > this.tgtScale)
					{
						scale -= Time.deltaTime * 10f;
						if (scale <= this.tgtScale)
						{
							scale = this.tgtScale;
						}
						this.sprite[0].transform.localScale = Vector3.one * scale;
						if (this.tween != null && scale == this.tgtScale)
						{
							this.tween.enabled = true;
						}
					}
					// Mathf.Min keeps the full paint colour until the last second, then blends to
					// black. At timer 0.25 the drop shows 25% of paintCol. Alpha is kept so the
					// fade-in below controls it.
					Color color = Color.Lerp(Color.black, this.paintCol, Mathf.Min(this.timer, 1f));
					color.a = this.sprite[0].color.a;
					this.sprite[0].color = color;
				}
				if (this.sprite.Length > 1)
				{
					Color color = Color.Lerp(Color.black, Color.white, Mathf.Min(this.timer, 1f));
					color.a = this.sprite[1].color.a;
					this.sprite[1].color = color;
				}
				for (int i = 0; i < this.sprite.Length; i++)
				{
					Color color = this.sprite[i].color;
					// Alpha rises at 3 per second, so a drop goes from transparent to opaque in
					// about a third of a second.
					color.a += Time.deltaTime * 3f;
					if (color.a > 1f)
					{
						color.a = 1f;
					}
					this.sprite[i].color = color;
				}
			}
			else
			{
				if (this.sprite.Length != 0)
				{
					// Once painted, the drop shrinks to zero at 10 per second and its alpha falls
					// at 5 per second.
					float scale = this.sprite[0].transform.localScale.x;
					if (scale > 0f)
					{
						scale -= Time.deltaTime * 10f;
						if (scale <= 0f)
						{
							scale = 0f;
						}
						this.sprite[0].transform.localScale = Vector3.one * scale;
					}
				}
				for (int j = 0; j < this.sprite.Length; j++)
				{
					Color color = this.sprite[j].color;
					color.a -= Time.deltaTime * 5f;
					if (color.a < 0f)
					{
						color.a = 0f;
					}
					this.sprite[j].color = color;
				}
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// The `fade` guard stops a painted drop from being painted again.
		if (!this.fade && (collision.transform.GetComponent<StarItem>() || (collision.transform.parent != null && collision.transform.parent.GetComponent<TestCtrl>())))
		{
			this.Paint(false);
		}
	}

	private void Paint(bool miss)
	{
		if (this.partsys != null)
		{
			if (this.paintSound != null)
			{
				this.paintSound.Play();
			}
			this.timer = 0f;
			this.partsys.Play();
			// Disabling the collider ends further triggers. `coll` and `tween` are used here
			// without null checks, so both components must exist when a particle system is
			// present.
			this.coll.enabled = false;
			this.fade = true;
			this.tween.enabled = false;
			if (miss)
			{
				ParticleSystemRenderer particleRenderer = base.GetComponent<ParticleSystemRenderer>();
				if (particleRenderer != null)
				{
					// A miss draws its particles two sorting steps higher.
					particleRenderer.sortingOrder += 2;
				}
				if (this.missEffect != null)
				{
					this.missEffect.Play();
				}
				if (this.paintEffect != null)
				{
					this.paintEffect.Stop();
				}
			}
			else
			{
				if (this.paintEffect != null)
				{
					this.paintEffect.Play();
				}
				if (this.missEffect != null)
				{
					this.missEffect.Stop();
				}
			}
		}
	}

	private float tgtScale = 1f;

	public Color paintCol = Color.white;

	public float time = 5f;

	private ParticleSystem partsys;

	private Material mtl;

	private Collider2D coll;

	private SpriteRenderer[] sprite;

	public Sprite[] drops;

	private TweenScale tween;

	private bool fade;

	private float timer;

	public ParticleSystem paintEffect;

	public ParticleSystem missEffect;

	public SoundPlayer paintSound;

	private GameOver testGameOver;
}
