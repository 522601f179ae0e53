/*
 * A collectible star that acts on its parent object, which is the pooled root shared with StarMgr.
 * After `time` seconds it stops its trail and particles, shrinks the parent to nothing over the
 * final second, then deactivates. If a non-bot player touches it while touch input is enabled, the
 * star enlarges the player, spawns the effect, deactivates early and raises OnStarGet with 1.
 * Restore hands the parent to StarMgr's restore list for reuse.
 */
using UnityEngine;

public class StarItem : GoalItem
{
	public delegate void StarGetHandler(int c);
	public static event StarGetHandler OnStarGet;

	public float size = 0.05f;
	public float dist = 0.002f;
	public float time = 5f;

	protected float orgSize;
	protected float timer;

	private TrailRenderer trail;
	private ParticleSystem part;
	void Awake()
	{
		// The parent's X scale is captured once here, and Reset restores all three axes to this
		// value.
		orgSize = transform.parent.localScale.x;
		trail = GetComponentInParent<TrailRenderer>();
		part = transform.parent.GetComponentInChildren<ParticleSystem>();
	}

	void Start()
	{
		Reset();
	}

	void OnEnable()
	{
		Reset();
	}

	void OnDisable()
	{
		trail.Clear();
	}

	protected override void Update()
	{
		// A time of zero or less turns off expiry entirely.
		if(time > 0)
		{
			timer -= Time.deltaTime;
			if(timer <= 1.0f)
			{
				if(trail.emitting)
				{
					trail.emitting = false;
					part.Stop();
				}

				if(timer <= 0)
				{
					timer = 0;
					Restore();
					return;
				}

				// timer lies in (0, 1] at this point, so the scale falls linearly from full size
				// to zero during the last second.
				float sc = Mathf.Lerp(0.0f, orgSize, timer);
				transform.parent.localScale = new Vector3(sc, sc, sc);
			}
		}
	}

	protected override void Reset()
	{
		transform.parent.localScale = new Vector3(orgSize, orgSize, orgSize);
		timer = time;
		trail.emitting = true;
		part.Play();
	}

	protected override void OnTriggerEnter2D(Collider2D other)
	{
		if(TouchBtn.touchEnable)
		{
			TestCtrl ply = other.gameObject.GetComponent<TestCtrl>();
			if(ply && !ply.bot)
			{
				ply.ScaleSkin(dist, size);
				Instantiate(effect, transform.position, Quaternion.identity);
				Restore();
				if(OnStarGet != null)
					OnStarGet(1);
			}
		}
	}

	private void Restore()
	{
		// Without a StarMgr instance the star stays active and in place.
		if(StarMgr.instance != null)
		{
			transform.parent.gameObject.SetActive(false);
			StarMgr.instance.restore.Add(transform.parent.gameObject);
		}
	}
}
