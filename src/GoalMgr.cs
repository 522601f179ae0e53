/*
 * Singleton tracking every GoalItem under this object. It listens to OnGoalGet; once all goals are
 * collected, it disables touch input and raises OnWin if the main player owns each goal, otherwise
 * OnGameOver. Static helpers query, collect or start moving all goals and rely on goalMgr being
 * set in Start.
 */
using UnityEngine;

public class GoalMgr : MonoBehaviour {
	public delegate void WinHandler();
    public delegate void GameOverHandler();
    public static event WinHandler OnWin;
    public static event GameOverHandler OnGameOver;

	public Color levelColor = Color.black;

	public static GoalMgr goalMgr;
	
	protected GoalItem[] goals;
	
	// Use this for initialization
	void Start () {
		goalMgr = this;
		// Inactive children are included so goals already collected still count.
		goals = GetComponentsInChildren<GoalItem>(true);
		GoalScoreCtrl.ResetLvlGoal();
		
		GoalItem.OnGoalGet += OnGetGoal;
	}

	void OnDestroy () {
		GoalItem.OnGoalGet -= OnGetGoal;
	}

	public int goalsCount(){
		return goals.Length;
	}

	/// <summary>
	/// Compares squared distances among unfinished goals; returns null when all are finished.
	/// </summary>
	public GoalItem NearestGoal(Vector3 pos) {
		GoalItem ret = null;
		float tgtDist = float.MaxValue;
		for (int a=0; a<goals.Length; ++a){
			if (!goals[a].GoalFinish()) {
				float d = (pos - goals[a].transform.position).sqrMagnitude;
				if (d<tgtDist){
					tgtDist = d;
					ret = goals[a];
				}
			}
		}
		return ret;
	}

	public static void OnGetGoal(){
        bool allget = true;
		for (int a=0; a<goalMgr.goals.Length; ++a){
            if (goalMgr.goals[a].transform.parent.gameObject.activeSelf){
                allget = false;
                break;
			}
		}
        if (allget) {
			TouchBtn.touchEnable = false;
			bool allself = true;
			for (int a=0; a<goalMgr.goals.Length; ++a){
				// A single goal owned by anyone else, such as an AI player, turns the result into
				// game over.
				if ( goalMgr.goals[a].ownerID != PlayerMgr.plyMgr.mainPlayer.id ){
					allself = false;
					break;
				}
			}
			if (allself) {
				if (OnWin != null) OnWin();
			} else {
				if (OnGameOver != null) OnGameOver();
			}
        }
    }

	public static bool AllGoalFinish(){
		for (int a=0; a<goalMgr.goals.Length; ++a){
			if (!goalMgr.goals[a].GoalFinish()){
				return false;
			}
		}
		return true;
	}

	public static void GetAllGoal(){
		for (int a=0; a<goalMgr.goals.Length; ++a){
			// GoalGet skips goals already finished, so only the remaining ones fire OnGoalGet, and
			// the last of them triggers the win check.
			goalMgr.goals[a].GoalGet(PlayerMgr.plyMgr.mainPlayer);
		}
	}

	public static void AllStartMove(){
		for (int a=0; a<goalMgr.goals.Length; ++a){
			// Searches the goal's own object first, then its parents.
			ItemMover m = goalMgr.goals[a].GetComponentInParent<ItemMover>();
			if (m != null) m.StartMove = true;
		}
	}
}
