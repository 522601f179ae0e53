/*
 * Every pullTime seconds, moves one active npc to ctrl's position raised by charCol.radius, taking
 * npcs from Level.lvl.npcs in turn.
 */
using UnityEngine;

public class SkillBuffRegroup : SkillBuff
{
	public float pullTime = 1.0f;
	private int npcIdx;
	private float pullTimer;
	protected override void Start()
	{
		base.Start();
		npcIdx = 0;
		pullTimer = 0.0f;
	}

	protected override void Update()
	{
		base.Update();
		pullTimer += Time.deltaTime;
		if(pullTimer >= pullTime)
		{
			pullTimer = 0.0f;
			int checkNum = 0;
			// Inactive npcs are skipped and npcIdx wraps to 0. checkNum ends the search after a
			// full pass that finds only inactive entries, and an empty array never enters the
			// loop.
			while(npcIdx < Level.lvl.npcs.Length)
			{
				if(Level.lvl.npcs[npcIdx].gameObject.activeSelf)
				{
					Level.lvl.npcs[npcIdx].transform.position = ctrl.transform.position + new Vector3(0, ctrl.charCol.radius, 0);
					++npcIdx;
					if(npcIdx == Level.lvl.npcs.Length)
					{
						npcIdx = 0;
					}
					break;
				}
				else
				{
					++checkNum;
					if(checkNum == Level.lvl.npcs.Length)
					{
						break;
					}
					else
					{
						++npcIdx;
						if(npcIdx == Level.lvl.npcs.Length)
						{
							npcIdx = 0;
						}
					}
				}
			}
		}
	}
}
