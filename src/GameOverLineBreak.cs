/*
 * Gives other code a public call that flags game over and starts the base class's display delay.
 */
using UnityEngine;

public class GameOverLineBreak : GameOver {
	public void GameOver(){
		checkGameOverTimer = Time.time;
		gameOver = true;
	}
}
