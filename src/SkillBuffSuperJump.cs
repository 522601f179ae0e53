/*
 * While active, multiplies ctrl's vertical speed scale by power (2 by default) and replays the
 * work effect on each jump.
 */
using UnityEngine;

public class SkillBuffSuperJump : SkillBuff
{
	public float power = 2.0f;

	protected override void Start()
	{
		base.Start();
		ctrl.buffVSpeedScale = power;
	}

	override public void Finish()
	{
		base.Finish();
		ctrl.buffVSpeedScale = 1.0f;
	}

	public override void OnJump()
	{
		if(timer > 0.0f && workEffect != null)
		{
			// Activating first lets the effect's Awake cache its parts before Play. It also undoes
			// the effect's own deactivation.
			workEffect.SetActive(true);
			SkillBuffWorkEffect sbwFx = workEffect.GetComponent<SkillBuffWorkEffect>();
			sbwFx.Play();
		}
	}
}
