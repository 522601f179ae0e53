/*
 * Swings localEulerAngles between eularFrom and eularTo, easing so that motion is slowest near
 * each end. The first leg goes from eularFrom to eularTo. With loop set, the direction reverses
 * after each leg; otherwise the object stays at eularTo.
 */
using UnityEngine;

public class TweenEular : MonoBehaviour
{
	public Vector3 eularFrom = Vector3.zero;

	public Vector3 eularTo = Vector3.zero;

	public float time = 1f;

	public bool loop = true;

	private float timer;

    private bool dir = true;

	private void OnEnable()
	{
		this.timer = this.time;
        dir = true;
	}

	private void Update()
	{
        if (this.time > 0f) {
            // fs is the distance from the nearer end of the leg: 0 at either end and 0.5 mid-way.
            // The timer then falls at sin(fs·π) times real time, which is full speed mid-leg. The
            // 0.1 floor keeps the ends moving at about 0.31 times real time, so every leg
            // finishes, though it takes longer than time seconds.
            float fs = Mathf.Abs(this.timer / this.time - 0.5f);
            fs = 0.5f - fs;
            if (fs < 0.1f) {
                fs = 0.1f;
            }
            this.timer -= UnityEngine.Time.deltaTime * Mathf.Sin(fs*Mathf.PI);
            if (this.timer <= 0f)
            {
                this.timer = 0f;
                base.transform.localEulerAngles = (this.dir ? eularTo : eularFrom);
                if (this.loop)
                {
                    this.timer = this.time;
                    this.dir = !this.dir;
                }
            }
            else
            {
                base.transform.localEulerAngles = Vector3.Lerp((this.dir ? eularTo : eularFrom), (this.dir ? eularFrom : eularTo), this.timer / this.time);
            }
        }
    }
}
