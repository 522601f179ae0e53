/*
 * Fades the SpriteRenderer's color between colorFrom and colorTo with the same eased
 * back-and-forth timing as the other tweens, reaching colorTo first. It does nothing if there is
 * no SpriteRenderer or if time is not positive.
 */
using UnityEngine;

public class TweenSpriteColor : MonoBehaviour
{
	public Color colorFrom = Color.white;

	public Color colorTo = Color.white;

	public float time = 1f;

	public bool loop = true;

	private SpriteRenderer sprite;

	private float timer;

    private bool dir = true;

	private void OnEnable()
	{
		// The renderer is looked up on every enable, so one added later is picked up the next time
		// the object is enabled.
		this.sprite = base.GetComponent<SpriteRenderer>();
		this.timer = this.time;
        dir = true;
	}

	private void Update()
	{
		if (this.sprite != null && this.time > 0f)
		{
            float fs = Mathf.Abs(this.timer / this.time - 0.5f);
            fs = 0.5f - fs;
            if (fs < 0.01f) {
                fs = 0.01f;
            }
            this.timer -= UnityEngine.Time.deltaTime * Mathf.Sin(fs*Mathf.PI);
			if (this.timer <= 0f)
			{
				this.timer = 0f;
                // With loop off, the sprite keeps colorTo. With loop on, the direction flips and
                // the next leg runs from colorTo back to colorFrom.
                this.sprite.color = (this.dir ? colorTo : colorFrom);
				if (this.loop)
				{
					this.timer = this.time;
                    this.dir = !this.dir;
				}
			}
			else
            {
                this.sprite.color = Color.Lerp((this.dir ? colorTo : colorFrom), (this.dir ? colorFrom : colorTo), this.timer / this.time);
			}
		}
	}
}
