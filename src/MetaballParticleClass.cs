/*
 * A pooled particle whose Active setter shows or hides it, resets its scale to orgSize and, if a
 * trail exists, clears it and picks a new colour. While active, Update counts time up to LifeTime,
 * grows the scale, then deactivates itself through ReturnToSpawner.
 */
using UnityEngine;

public class MetaballParticleClass : MonoBehaviour
{
    [System.NonSerialized]
    public float LifeTime;
    [System.NonSerialized]
    public Vector3 orgSize = Vector3.zero;

    public bool RandomColor = false;
    public Color[] colors;
    public float scaleIncrease = 0.0f;

    private bool _active = false;
    public bool Active
    {
        get { return _active; }
        set
        {
            _active = value;
            gameObject.SetActive(value);
            // orgSize starts at zero, so it must be set before the first activation or the
            // particle is shrunk to nothing.
            transform.localScale = orgSize;

            if (trail)
            {
                trail.Clear();

                // Trail is only assigned in Start, so activations before Start skip this and keep
                // the colour Start picks.
                if (value)
                    GenerateColor();
            }
        }
    }

    private float delta = 0.0f;
    private Rigidbody2D rb;
    private SpriteRenderer sprite;
    private TrailRenderer trail;

    private void GenerateColor()
    {
        if (colors.Length == 0)
            return;

        // With RandomColor off, only the first colour is used.
        int randInt = RandomColor ? Random.Range(0, colors.Length) : 0;
        sprite.color = colors[randInt];

        if (trail != null)
        {
            trail.startColor = colors[randInt];
            trail.endColor = colors[randInt];
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();
        trail = GetComponent<TrailRenderer>();

        GenerateColor();
    }

    // Update is called once per frame
    void Update()
    {
        if(Active == true)
        {
            // A negative LifeTime keeps the particle alive until deactivated from outside, and it
            // then never grows.
            if (LifeTime < 0.0f)
                return;

            if (delta >= LifeTime)
            {
                ReturnToSpawner();
                return;
            }

            delta += Time.deltaTime;

            if (scaleIncrease != 0.0f)
            {
                // Growth is per second: scaleIncrease 0.5 at 60 fps adds about 0.0083 to each axis
                // per frame.
                float delScale = scaleIncrease * Time.deltaTime;
                Vector3 scale = transform.localScale;
                scale.x += delScale;
                scale.y += delScale;
                scale.z += delScale;

                transform.localScale = scale;
            }
        }
    }

    public void ReturnToSpawner()
    {
        delta = 0.0f;
        Active = false;
    }
}
