/*
 * Flags game over when the main player's object enters this trigger, starting the base class's
 * display delay from that moment.
 */
using UnityEngine;

public class GameOverFall : GameOver {
	void OnTriggerEnter2D(Collider2D collision) {
		TestCtrl ctrl = collision.GetComponent<TestCtrl>();
		if (ctrl == PlayerMgr.plyMgr.mainPlayer) {
			checkGameOverTimer = Time.time;
			gameOver = true;
		}
	}
}
