/*
 * Fires up to maxFire stars after random waits, each spawned at a random point along its right
 * axis within ±range. Stars that StarItem has put back into restore are reused before any new
 * instance is created. It can optionally track the main player's X position. Firing only advances
 * while touch input is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarMgr : MonoBehaviour
{
	public static StarMgr instance;

	public GameObject star;

	public float range = 1;
	public float fireTimeMin = 10;
	public float fireTimeMax = 30;
	public int maxFire = 3;
	public float speed = 1f;
	public float fireAcc = 0;

	public bool followPlayer;

	[System.NonSerialized]
	public List<GameObject> restore = new List<GameObject>();

	protected float timer = 0;
	
	[System.NonSerialized]
	public int fireCount = 0;

	// Use this for initialization
	void Start()
	{
		// fireCount counts down the shots left; once it reaches zero, no more stars are fired.
		fireCount = maxFire;
		// StarItem.Restore relies on this instance being set.
		instance = this;
		timer = Random.Range(fireTimeMin, fireTimeMax);
	}

	// Update is called once per frame
	void Update()
	{
		if(followPlayer && PlayerMgr.plyMgr.mainPlayer != null)
		{
			Vector3 pos = transform.position;
			pos.x = PlayerMgr.plyMgr.mainPlayer.transform.position.x;
			transform.position = pos;
		}

		if(TouchBtn.touchEnable && fireCount > 0)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				GameObject ins = null;
				if(restore.Count == 0)
				{
					ins = Instantiate(star, 
							transform.position + transform.right * Random.Range(-range, range), Quaternion.identity);
				}else
				{
					ins = restore[0];
					ins.transform.position = transform.position + transform.right * Random.Range(-range, range);
					ins.SetActive(true);
					restore.RemoveAt(0);
				}
				Rigidbody2D rigid = ins.GetComponent<Rigidbody2D>();
				Vector3 dir = transform.up;
				// Stars are launched along the negative up axis; when range is zero or less, a
				// random unit-circle direction is used instead.
				rigid.velocity = (range > 0 ? new Vector2(dir.x, dir.y) : Random.insideUnitCircle) * -speed;
				fireCount--;
				// Each shot lengthens the next wait by fireAcc times the shots fired so far. For
				// example, with fireAcc 2, after the second shot 4 s is added. The wait never
				// falls below 0.3 s.
				timer = Random.Range(fireTimeMin, fireTimeMax) + fireAcc * (maxFire - fireCount);
				if(timer < 0.3f) timer = 0.3f;
			}
		}
	}
}
