/*
 * Holds startup settings as a static singleton, applies the frame-rate cap on Start, and each
 * frame loads the continue level while no level is current.
 */
using UnityEngine;

public class GameMain : MonoBehaviour {
	
	public static GameMain gameMain;
	public int targetFrameRate = 60;
    public int targetResX = 720;
    public int targetResY = 1280;
    public bool useGyro = true;
    public bool enableConsole = true;
    public float intervalGyro = 0.05f;

    void Start () {
		gameMain = this;
		Application.targetFrameRate = targetFrameRate;
	}
	
	/// <summary>
	/// Returns the input unchanged; no lookup is done.
	/// </summary>
	public static string localization(string str) {
		return str;
	}

    // Update is called once per frame
    void Update () {
		if (LevelMgr.levelMgr!=null && PlayerMgr.plyMgr!=null && LevelMgr.levelMgr.curLevel == null){
            LevelMgr.loadContinueLevel();
        }
    }

	public static void FinishLevel(){
        // Acts only while some goal is still uncollected: it skips cutscenes, then collects every
        // remaining goal for the main player.
        if (!GoalMgr.AllGoalFinish()){
            StoryMgr.skipAllCut();
			GoalMgr.GetAllGoal();
		}
    }
}
