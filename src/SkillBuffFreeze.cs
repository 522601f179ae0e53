/*
 * Freezes the level's non-player characters while the buff lasts, and Finish undoes it. Start
 * makes bodies on the Bone and Char layers under the "npc" child static, zeroes the motion of
 * every body there, sets each npc's bot flag and stops every animator under the level. Finish
 * makes those bodies dynamic again, clears the flag and sets animator speed back to 1.
 */
using UnityEngine;

public class SkillBuffFreeze : SkillBuff
{
	protected override void Start()
	{
		base.Start();
		Transform trans = Level.lvl.transform.Find("npc");
		if(trans != null)
		{
			Rigidbody2D[] rigidBodys = trans.GetComponentsInChildren<Rigidbody2D>();
			for(int i = 0; i < rigidBodys.Length; ++i)
			{
				if(rigidBodys[i].gameObject.layer == LayerMask.NameToLayer("Bone") || 
					rigidBodys[i].gameObject.layer == LayerMask.NameToLayer("Char"))
				{
					rigidBodys[i].bodyType = RigidbodyType2D.Static;
				}
				// Velocity is cleared on every body, including those on other layers that stay
				// dynamic, so none of them keeps its momentum.
				rigidBodys[i].velocity = Vector2.zero;
				rigidBodys[i].angularVelocity = 0.0f;
			}
		}

		for(int i = 0; i < Level.lvl.npcs.Length; ++i)
		{
			Level.lvl.npcs[i].bot = true;
		}

		Animator[] ator = Level.lvl.transform.GetComponentsInChildren<Animator>();
		foreach(Animator a in ator)
		{
			a.speed = 0.0f;
		}
	}

	override public void Finish()
	{
		base.Finish();
		Transform trans = Level.lvl.transform.Find("npc");
		if(trans != null)
		{
			Rigidbody2D[] rigidBodys = trans.GetComponentsInChildren<Rigidbody2D>();
			for(int i = 0; i < rigidBodys.Length; ++i)
			{
				if(rigidBodys[i].gameObject.layer == LayerMask.NameToLayer("Bone") || 
					rigidBodys[i].gameObject.layer == LayerMask.NameToLayer("Char"))
				{
					rigidBodys[i].bodyType = RigidbodyType2D.Dynamic;
				}
			}
		}
		for(int i = 0; i < Level.lvl.npcs.Length; ++i)
		{
			Level.lvl.npcs[i].bot = false;
		}

		Animator[] ator = Level.lvl.transform.GetComponentsInChildren<Animator>();
		foreach(Animator a in ator)
		{
			// Speed is set to 1 rather than to a saved value, for every animator under the level.
			a.speed = 1.0f;
		}
	}
}
