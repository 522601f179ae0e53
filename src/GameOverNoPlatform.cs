/*
 * Reports game over once every listed platform is inactive; an empty list reports it on the first
 * poll.
 */
using UnityEngine;

public class GameOverNoPlatform : GameOver {
	public GameObject[] platforms;

	protected override bool checkGameOver(){
		for (int a = 0; a < platforms.Length; ++a) {
			if (platforms[a].activeSelf) return false;
		}
		return true;
	}
}
