/*
 * A cart with three motion states. While riding, it copies the main player's x; while moving, it
 * slides along x at StartMoveSpeed; while waiting, it holds until the player comes within
 * StartMoveDist horizontally. The player boards through the trigger and leaves with the up key, or
 * when the cart hits another cart.
 */
using UnityEngine;

public class ItemCart : MonoBehaviour {
    public bool tracePlayer;
	public float onCartRange = 0.1f;
	public float StartMoveSpeed = -1;
	public float StartMoveDist = 2;

	[System.NonSerialized]
	public bool StartMove = false;

	private bool canTracePlayer = true;
	
	AudioSource sound;
	// Use this for initialization
	void Start () {
		// A cart that starts ridden can't be boarded again; any other cart can be boarded once.
		canTracePlayer = !tracePlayer;
		if (tracePlayer) StartMove = true;

		sound = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (tracePlayer){
			if (PlayerMgr.plyMgr.mainPlayer.upKey) {
				tracePlayer = false;
				// Leaving doubles the speed: the default -1 becomes -2, moving left two units per
				// second.
				StartMoveSpeed *= 2;
				AudioSource ads = GetComponent<AudioSource>();
				if (ads) ads.Play();
			}else{
				Vector3 c = transform.position;
				c.x = PlayerMgr.plyMgr.mainPlayer.transform.position.x;
				transform.position = c;
			}
		}else if (StartMove){
			transform.position += Vector3.right * (StartMoveSpeed * Time.deltaTime);
		}else if (Mathf.Abs(PlayerMgr.plyMgr.mainPlayer.transform.position.x - transform.position.x) <= StartMoveDist){
			StartMove = true;
		}
	}

	private void OnTriggerEnter2D(Collider2D collision) {
		if (tracePlayer){
			ItemCart cart = collision.GetComponentInParent<ItemCart>();
			if (cart != null && cart != this) {
				tracePlayer = false;
				StartMoveSpeed *= 2;
			}
		}else if (canTracePlayer && PlayerMgr.plyMgr.mainPlayer == collision.GetComponentInParent<TestCtrl>() ) {
			// Boarding also needs the player's x within onCartRange of the cart's.
			if (Mathf.Abs(transform.position.x - PlayerMgr.plyMgr.mainPlayer.transform.position.x) <= onCartRange) {
				tracePlayer = true; canTracePlayer = false;
				if (sound) sound.Play();
			}
		}
	}
}
