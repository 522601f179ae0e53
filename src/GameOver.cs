/*
 * Base game-over watcher: while the level HUD is active it polls checkGameOver. Once gameOver is
 * set, it waits showGameOverTime seconds, reports to LevelFinish and disables itself. Subclasses
 * supply the check or set gameOver directly.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {
	public float checkGameOverTime;
	public float showGameOverTime = 1;
	[System.NonSerialized]
	public bool gameOver;
	protected float checkGameOverTimer;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (LevelFinish.levelFinish.levelHUD.activeSelf) {
			if (!gameOver){
				// A negative checkGameOverTime turns polling off; zero polls every frame.
				if (checkGameOverTime>=0 && Time.time-checkGameOverTimer>=checkGameOverTime){
					checkGameOverTimer = Time.time;
					gameOver = checkGameOver();
				}
			}else if (Time.time-checkGameOverTimer>=showGameOverTime){
				showGameOver();
				enabled = false;
			}
		}
	}

	protected virtual void showGameOver(){
		// Clearing touchEnable lets only the first report reach LevelFinish.
		if (TouchBtn.touchEnable){
			TouchBtn.touchEnable = false;
        	LevelFinish.OnGameOver();
		}
	}

	protected virtual bool checkGameOver(){
		return false;
	}
}
