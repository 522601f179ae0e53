/*
 * Moves an object back and forth between two points placed around its starting local position, and
 * adds a sine bob along a second axis. It can also swing or track its rotation between two angles.
 * All of this runs from a parameter t in 0..1 that bounces at the ends. A dynamic Rigidbody2D
 * turns it off, and such an object is disabled once it leaves view.
 */
using UnityEngine;

public class ItemMover : MonoBehaviour {
	public float distStart = -1;
	public float distEnd = 1;
	public float vRange = 1;
	
	public float period = 1;
	public float speed = 1;
	public bool StartMove = true;
	public bool tracePlayer;
	public float dir = 0;
	public float periodOffsetPI = 0;
	public bool traceRot = false;
	public float rotateFrom = 0;
	public float rotateTo = 0;
	public float rotateTime = 0;

	protected float t = 0;
	
	protected float cspeed;

	protected float rotateTimer = 0;
	protected float rotateDir = 1;
	[System.NonSerialized]
	public Rigidbody2D rigid;

	public ItemMover next;

	[System.NonSerialized]
	public Vector3 orgPos = Vector3.zero;
	[System.NonSerialized]
	public Vector3 orgRot = Vector3.zero;
	[System.NonSerialized]
	public Vector3 moveStart = Vector3.zero;
	[System.NonSerialized]
	public Vector3 moveEnd = Vector3.zero;

	protected Vector3 moveUp = Vector3.up;

	void Awake(){
		// Captured once in Awake, before the first OnEnable, so every later reset returns here;
		// ChangeMoveCenter is the only code here that shifts orgPos.
		orgPos = transform.localPosition;
		orgRot = transform.localEulerAngles;
	}

	// Use this for initialization
	protected virtual void Start () {
		ResetT();
		Reset();
	}

	void OnEnable(){
		// Runs the full reset each time the object is enabled, so it restarts from orgPos.
		Start();
	}

	public void Reset(){
		ComputeMoveStartEnd(out moveStart, out moveEnd);
		// The bob axis is (cos dir, sin dir) while the path axis is (sin dir, cos dir): with dir 0
		// the path runs along y and the bob along x, and with dir 90 the reverse.
		moveUp = new Vector3( Mathf.Cos(dir*Mathf.Deg2Rad), Mathf.Sin(dir*Mathf.Deg2Rad), 0 );
		cspeed = speed;
		rotateTimer = 0;
		rotateDir = 1;
	}

	public void ResetT(){
		rigid = GetComponent<Rigidbody2D>();
		if (rigid != null){
			// Made kinematic so that Update, not physics, positions the body.
			rigid.bodyType = RigidbodyType2D.Kinematic;
		}
		transform.localEulerAngles = orgRot;
		transform.localPosition = orgPos;
		t = 0;
		// Picks the t that puts orgPos on the path: distStart -1 with distEnd 1 gives t 0.5, and
		// distStart 0 gives t 0.
		if (distStart != distEnd) t = -distStart/(distEnd-distStart);
	}

	void OnBecameInvisible(){
		if (rigid!=null && rigid.bodyType == RigidbodyType2D.Dynamic){
			gameObject.SetActive(false);
		}
	}

	public void ChangeMoveCenter(Vector3 pos){
		// Moves the path with its centre while keeping t, so the object carries on from the same
		// fraction.
		orgPos += pos;
		ComputeMoveStartEnd(out moveStart, out moveEnd);
	}

	public void ComputeMoveStartEnd(out Vector3 ms, out Vector3 me){
		ms = orgPos + new Vector3(Mathf.Sin(dir*Mathf.Deg2Rad)*distStart, Mathf.Cos(dir*Mathf.Deg2Rad)*distStart, 0);
		me = orgPos + new Vector3(Mathf.Sin(dir*Mathf.Deg2Rad)*distEnd, Mathf.Cos(dir*Mathf.Deg2Rad)*distEnd, 0);
	}

	// Update is called once per frame
	protected virtual void Update () {
		if (rigid == null || rigid.bodyType == RigidbodyType2D.Kinematic){
			// Position is rebuilt from the path each frame before the bob is added, so the bob
			// does not accumulate.
			transform.localPosition = Vector3.Lerp(moveStart, moveEnd, t);
		
			float vdir = 0;
			if (tracePlayer) {
				if (PlayerMgr.plyMgr.mainPlayer.curHorSpeed > 0) vdir = 1;
				else if (PlayerMgr.plyMgr.mainPlayer.curHorSpeed < 0) vdir = -1;
				Vector3 c = transform.position;
				c.x = PlayerMgr.plyMgr.mainPlayer.transform.position.x;
				transform.position = c;
			} else {
				// period acts as an angular speed in radians per second, and periodOffsetPI as a
				// phase in multiples of pi; vRange 0 turns the bob off.
				transform.localPosition += moveUp * (Mathf.Sin(Mathf.PI*periodOffsetPI+ period*Time.time) * vRange); 
			}
			
			// Eases near the ends: the factor is 1 for t between 0.1 and 0.9. At t 0.95 the raw
			// value is 0.5, which Lerp turns into 0.55, and at t 0 or 1 it reaches 0.1.
			float scalef = Mathf.Abs(t-0.5f)*10-4;
			if (scalef>0) scalef = Mathf.Lerp(1, 0.1f, scalef);
			else scalef = 1;
			if (StartMove) t += cspeed*Time.deltaTime*scalef;
			// Clamping and flipping cspeed makes t bounce between 0 and 1.
			if (t>=1){
				t = 1;
				cspeed = -cspeed;
			}else if (t<=0){
				t = 0;
				cspeed = -cspeed;
			}

			if (rotateTime != 0) {
				float rlerp = 0.5f;
				if (traceRot) {
					float tgtAngle = transform.localEulerAngles.z;
					// Maps the stored 0..360 angle to -180..180 so negative rotateFrom values line
					// up.
					if (tgtAngle>180) tgtAngle -= 360;
					// Reads progress from the current angle; scaler is 1 at the midpoint and 0 at
					// either end, and rotateTime here acts as a rate.
					rlerp = (tgtAngle-rotateFrom)/(rotateTo - rotateFrom);
					float scaler = 1-Mathf.Abs(rlerp-0.5f)*2;
					rlerp += vdir * Time.deltaTime * rotateTime * scaler;
					if (rlerp>1) rlerp = 1;
					else if (rlerp<0) rlerp = 0;
				} else {
					// Without tracking, the angle sweeps from rotateFrom to rotateTo in rotateTime
					// seconds, then back.
					rotateTimer += Time.deltaTime * rotateDir;
					rlerp = rotateTimer/rotateTime;
					if (rlerp>=1){
						rotateDir = -rotateDir;
						rotateTimer = rotateTime;
					} else if (rlerp<=0){
						rotateDir = -rotateDir;
						rotateTimer = 0;
					}
				}
				float a = Mathf.Lerp(rotateFrom, rotateTo, rlerp);
				transform.localEulerAngles = new Vector3(0, 0, a);
			}
		}
	}
}
