/*
 * Alternates the object between a hidden phase, with its collider off, lasting hideTime seconds,
 * and a shown phase, with the collider on, lasting showTime seconds. During the last 0.3 s of each
 * phase the sprite tint blends toward the next phase's color. With hideStart set, the object
 * begins hidden; otherwise it begins shown.
 */
using UnityEngine;

public class itemCollision : MonoBehaviour
{
    public float hideTime = 3f;

    public float showTime = 3f;

    public Color hideColor = Color.black;

    protected Color orgColor = Color.white;

    protected float timer;

    protected Collider2D coll;

    private SpriteRenderer sprite;

    public bool hideStart;

    private void Start()
    {
        coll = GetComponent<Collider2D>();
        sprite = GetComponent<SpriteRenderer>();
        if (sprite != null)
            orgColor = sprite.color;
        timer = 0;
        if (hideStart)
        {
            coll.enabled = false;
            if (sprite != null)
                sprite.color = hideColor;
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // The phase is read from coll.enabled itself, so anything else that toggles this collider
        // also switches the phase and its timing.
        if (!coll.enabled)
        {
            // For example, hideTime 3 and timer 2.85 give f = 0.5, a color halfway back to the
            // original.
            float f = (hideTime - timer) / 0.3f;
            if (f > 1)
                f = 1;
            else if (f < 0)
                f = 0;

            if (sprite != null)
                sprite.color = Color.Lerp(orgColor, hideColor, f);

            if (timer >= hideTime)
            {
                timer = 0;
                gameObject.GetComponent<Collider2D>().enabled = true;
            }
        }
        else
        {
            // The sprite keeps its original color until the last 0.3 s of the shown phase, then
            // blends to hideColor.
            float f = (showTime - timer) / 0.3f;
            if (f > 1)
                f = 1;
            else if (f < 0)
                f = 0;

            if (sprite != null)
                sprite.color = Color.Lerp(hideColor, orgColor, f);


            if (timer >= showTime)
            {
                timer = 0;
                gameObject.GetComponent<Collider2D>().enabled = false;
            }
        }
    }
}
