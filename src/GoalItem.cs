/*
 * A collectible goal whose visible root is its parent: the parent grows to tgtSize, and
 * deactivating the parent marks the goal collected. Collecting it records the collector's id,
 * spawns the effect and raises the static OnGoalGet event that GoalMgr and GoalScoreCtrl listen
 * to. It then runs the attached GoalGet.
 */
using UnityEngine;

public class GoalItem : MonoBehaviour {

	public delegate void GoalGetHandler();
    public static event GoalGetHandler OnGoalGet;

	public int ownerID = -1;
	public GameObject effect;
	public float tgtSize = 0.5f;
	public bool canFetch = true;

	protected GoalGet goalGet;
	
	// Use this for initialization
	void Start () {
		goalGet = GetComponent<GoalGet>();
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		// Grows uniformly by 0.25 per second, only while below tgtSize; from 0 to the default 0.5
		// takes two seconds.
		Vector3 s = transform.parent.localScale;
		if (s.x<tgtSize){
			s.x += Time.deltaTime*0.25f;
			if (s.x>tgtSize) s.x = tgtSize;
			s.y = s.x; s.z = s.x;
			transform.parent.localScale = s;
		}
	}

	protected virtual void Reset(){
	}

	protected virtual void OnTriggerEnter2D(Collider2D other) {
		if (canFetch && TouchBtn.touchEnable){
			TestCtrl player = other.gameObject.GetComponent<TestCtrl>();
			if (player){
				// Only the main player or an AI-flagged player can collect.
				if (player == PlayerMgr.plyMgr.mainPlayer || player.isAI){
					GoalGet(player);
				}
			}
		}
	}

	public void GoalGet(TestCtrl ctrl){
		if (!GoalFinish()){
			// ownerID is set and the parent deactivated before the event fires, since
			// GoalMgr.OnGetGoal reads both to decide win or loss.
			ownerID = ctrl.id;
			transform.parent.gameObject.SetActive(false);
		
			Instantiate(effect, transform.position, Quaternion.identity);
			if (OnGoalGet != null) OnGoalGet();
			if (goalGet != null) goalGet.Work();
		}
	}

	/// <summary>
	/// Finished means the parent object is inactive.
	/// </summary>
	public bool GoalFinish(){
		return !transform.parent.gameObject.activeSelf;
	}
}
