using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMgr : MonoBehaviour
{
	private void Awake()
	{
		PlayerMgr.plyMgr = this;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.I))
		{
			PlayerMgr.AddTestAIPlayer();
			return;
		}
		if (Input.GetKeyDown(KeyCode.O) && this.players.Count > 0)
		{
			this.LeaveGame(this.players[UnityEngine.Random.Range(0, this.players.Count)].id);
		}
	}

	public static void AddTestAIPlayer()
	{
		string nickName = "Test";
		// The pre-increment advances the shared static counter. From its initial 1, the first test
		// player is "Test2" with id 2.
		nickName += ++PlayerMgr.id;
		PlayerMgr.plyMgr.JoinGame(nickName, PlayerMgr.id, false);
	}

	public TestCtrl JoinGame(string nickName, int id, bool bot)
	{
		return this.createPlayer(id, nickName, bot);
	}

	public void LeaveGame(int id)
	{
		for (int i = 0; i < this.players.Count; i++)
		{
			if (this.players[i].id == id)
			{
				UnityEngine.Object playerObject = this.players[i].gameObject;
				// Detached at once because Destroy only takes effect later in the frame.
				this.players[i].transform.parent = null;
				this.players.RemoveAt(i);
				UnityEngine.Object.Destroy(playerObject);
				return;
			}
		}
	}

	public void OnLevelLoadFinish()
	{
		if (this.players.Count > 0)
		{
			this.respawnCounter = 0;
			base.InvokeRepeating("PlayerRespawn", 0f, 0.5f);
			return;
		}
		// A null nickname leaves the prefab's text unchanged.
		this.mainPlayer = this.JoinGame(null, PlayerMgr.id, false);
		this.mainPlayer.initStat();
	}

	public void PlayerRespawn()
	{
		bool allRespawned = true;
		// Each call respawns one player. With three players, the calls at 0, 0.5 and 1.0 s handle
		// indices 0 to 2, and the call at 1.5 s finds the counter equal to Count and cancels.
		if (this.respawnCounter < this.players.Count)
		{
			this.players[this.respawnCounter].transform.position = LevelMgr.levelMgr.spawnPoints[0].position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f) * LevelMgr.levelMgr.spawnPointWidth, 0f, 0f);
			this.players[this.respawnCounter].freeze = false;
			this.players[this.respawnCounter].Reset();
			allRespawned = false;
		}
		if (allRespawned)
		{
			base.CancelInvoke("PlayerRespawn");
			this.respawnCounter = 0;
			return;
		}
		this.respawnCounter++;
	}

	public TestCtrl createPlayer(int id, string nickName, bool bot)
	{
		// Spawn x is randomised within half of spawnPointWidth either side of the first spawn
		// point.
		GameObject playerObject = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Player1"), LevelMgr.levelMgr.spawnPoints[0].position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f) * LevelMgr.levelMgr.spawnPointWidth, 0f, 0f), Quaternion.identity) as GameObject;
		playerObject.transform.parent = base.transform;
		TestCtrl player = playerObject.GetComponent<TestCtrl>();
		player.bot = bot;
		if (nickName != null)
		{
			player.text.text = nickName;
		}
		player.id = id;
		this.players.Add(player);
		return player;
	}

	public static PlayerMgr plyMgr = null;

	[NonSerialized]
	public TestCtrl mainPlayer;

	public int maxPlayerCount = 50;

	private List<TestCtrl> players = new List<TestCtrl>();

	private static int id = 1;

	private int respawnCounter;
}
