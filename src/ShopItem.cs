/*
 * A pickup that passes its sprite and movement values to ChangeSkin on the TestCtrl that touches
 * it. The item's single shopTimer limits this to once per ShopCoolDown seconds, whoever touches
 * it.
 */
using UnityEngine;

public class ShopItem : StarItem
{
	protected override void OnTriggerEnter2D(Collider2D other)
	{
		TestCtrl player = other.gameObject.GetComponent<TestCtrl>();
		if (player)
		{
			if (Time.time >= this.shopTimer)
			{
				player.ChangeSkin(this.sprite, this.mass, this.dist, this.size, this.hSpeedScale, this.vSpeedScale);
				this.shopTimer = Time.time + this.ShopCoolDown;
			}
		}
	}

	public float mass = 4f;

	public float hSpeedScale = 3f;

	public float vSpeedScale = 10f;

	public float ShopCoolDown = 0.5f;

	public Sprite sprite;

	protected float shopTimer;
}
