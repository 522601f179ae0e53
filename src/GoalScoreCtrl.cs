/*
 * Shows the main player's level goal count against the level total in a UI Text, updated through
 * the static OnGoalGet event. Static methods reach the instance through sctrl.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class GoalScoreCtrl : MonoBehaviour {
    private static GoalScoreCtrl sctrl;
    
    protected UnityEngine.UI.Text goals;

	// Use this for initialization
	void Start () {
		goals = GetComponent<UnityEngine.UI.Text>();
        sctrl = this;
        
        GoalItem.OnGoalGet += OnGetScore;
	}

	void OnDestroy () {
		GoalItem.OnGoalGet -= OnGetScore;
	}

	public static void OnGetScore(){
		if (PlayerMgr.plyMgr.mainPlayer != null) {
            // Every OnGoalGet raises the main player's totals, whichever player collected the
            // goal.
            ++PlayerMgr.plyMgr.mainPlayer.stat.goals;
			++PlayerMgr.plyMgr.mainPlayer.stat.lvlgoals;
            UpdateUIGoal();
        }
    }

	public static void UpdateUIGoal(){
        if (sctrl!=null && GoalMgr.goalMgr!=null && PlayerMgr.plyMgr.mainPlayer!=null){
            // Produces text such as "2/5" for two counted goals out of five.
            sctrl.goals.text = PlayerMgr.plyMgr.mainPlayer.stat.lvlgoals.ToString() + "/" + GoalMgr.goalMgr.goalsCount();
        }
	}

	/// <summary>
	/// Resets only the displayed text, not the lvlgoals stat. It does nothing if GoalMgr.Start runs
	/// before this object's Start has set sctrl.
	/// </summary>
	public static void ResetLvlGoal(){
		if (sctrl!=null && GoalMgr.goalMgr!=null){
			sctrl.goals.text = "0/" + GoalMgr.goalMgr.goalsCount();
		}
	}
}
