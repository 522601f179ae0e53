/*
 * A timed buff placed under a TestCtrl. Start adds `time` to the timer, and Update counts down,
 * calling Finish once when it reaches zero. After that, once workEffect is absent or inactive, the
 * buff removes its id from the controller and destroys itself. Calling Add again extends the
 * remaining time.
 */
using System;
using UnityEngine;

public class SkillBuff : MonoBehaviour
{
	protected virtual void Start()
	{
		this.ctrl = base.transform.gameObject.GetComponentInParent<TestCtrl>();
		this.Add();
	}

	protected virtual void Update()
	{
		// With `time` at zero, the timer never counts down and Finish is skipped, going straight
		// to removal.
		if (this.timer > 0f)
		{
			this.timer -= Time.deltaTime;
			if (this.timer <= 0f)
			{
				this.Finish();
			}
		}
		else if (this.workEffect == null || !this.workEffect.activeSelf)
		{
			this.ctrl.RemoveBuff(this.skillID);
			// Detached before the deferred Destroy so the parent stops listing it immediately.
			base.transform.parent = null;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void Add()
	{
		this.timer += this.time;
	}

	public virtual void Finish()
	{
		// Skill display is restored only while the level HUD is active.
		if (LevelFinish.levelFinish.levelHUD.activeSelf)
		{
			SkillMgr.Show(true);
		}
	}

	public virtual void OnJump()
	{
	}

	public int skillID = -1;

	public float time = 1f;

	public GameObject workEffect;

	protected float timer;

	protected TestCtrl ctrl;
}
