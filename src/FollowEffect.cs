/*
 * Each frame, moves this object to a scaled copy of the main player's position. It can also turn
 * the object to face the player's velocity, and can start its own sound and child particle systems
 * while the player moves fast horizontally with neither touch flag set.
 */
using UnityEngine;

public class FollowEffect : MonoBehaviour {
	public bool followMoveDir;
	
	public float Offset = 1;
	public Vector2 followDir = Vector2.one;
	public bool playByFlySpeed;
	public float soundFlySpeed = 15;

	SoundPlayer sound;
	ParticleSystem[] parts;
	// Use this for initialization
	void Start () {
		parts = GetComponentsInChildren<ParticleSystem>();
		sound = GetComponent<SoundPlayer>();
	}

	// Update is called once per frame
	void Update () {
		if (PlayerMgr.plyMgr!=null && PlayerMgr.plyMgr.mainPlayer!=null){
			Vector3 pos = transform.position;
			Vector3 playerPos = PlayerMgr.plyMgr.mainPlayer.transform.position; playerPos.z = -0.1f;
			// The whole vector is scaled, including the fixed z of -0.1: with Offset 0.5, a player
			// at (10, 4) puts this object at (5, 2, -0.05).
			Vector3 tgt = playerPos * Offset;
			// An axis whose followDir component is zero or less keeps this object's current
			// coordinate instead of following.
			if (followDir.x<=0) tgt.x = pos.x;
			if (followDir.y<=0) tgt.y = pos.y;
			transform.position = tgt;
			if (followMoveDir){
				Vector2 dir = PlayerMgr.plyMgr.mainPlayer.GetVelocity();
				float a = Mathf.Atan2(dir.y, dir.x);
				transform.eulerAngles = new Vector3(0, 0, a*Mathf.Rad2Deg);
			}
			// Checked every frame, so Play is called again on each frame the condition holds.
			if (playByFlySpeed && !PlayerMgr.plyMgr.mainPlayer.touch && !PlayerMgr.plyMgr.mainPlayer.touchWater && Mathf.Abs(PlayerMgr.plyMgr.mainPlayer.GetVelocity().x)>=soundFlySpeed){
				if (sound!=null) sound.Play();
				for (int a=0; a<parts.Length; ++a) parts[a].Play();
			}
		}
	}


}
