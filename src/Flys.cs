/*
 * A flying enemy that shifts sideways in formation until told to attack, then homes on a point one
 * unit above the main player. Each hit from a collider whose parent has a TestCtrl pops it to
 * touchScale and costs one hp. On the last hit it becomes a dynamic, non-trigger body showing
 * animDone and takes on the averaged momentum of the character's dynamic bodies. Every hit zeroes
 * those bodies' velocities.
 */
using UnityEngine;

public class Flys : MonoBehaviour
{
    public float speed = 1;
    public float showScale = 0.8f;
    public float touchScale = 2.5f;

    public Sprite animFlip;
    public Sprite animDone;

    [System.NonSerialized]
    public bool flying;
    private SpriteRenderer render;
    private TrailRenderer trail;
    private float turnDir;
    private Rigidbody2D rigid;
    private Collider2D coll;
    private AudioSource sound;
    public int hp = 1;

    private void Start()
    {
        render = GetComponent<SpriteRenderer>();
        coll = GetComponent<Collider2D>();
        rigid = GetComponent<Rigidbody2D>();
        sound = GetComponent<AudioSource>();
        trail = GetComponent<TrailRenderer>();
    }

    private void Update()
    {
        Vector3 scale = transform.localScale;
        // The scale shrinks by 6 per second back to showScale, so a hit at touchScale 2.5 settles
        // at 0.8 after about 0.28 seconds.
        if(scale.x > showScale)
        {
            scale.x -= Time.deltaTime * 6;
            if(scale.x < showScale)
            {
                scale.x = showScale;
            }
            scale.z = scale.y = scale.x;
            transform.localScale = scale;
        }

        if (flying && PlayerMgr.plyMgr != null && PlayerMgr.plyMgr.mainPlayer != null)
        {
            // diff points from the target, one unit above the player, to this fly, so -diff is the
            // wanted heading.
            Vector3 diff = transform.position - PlayerMgr.plyMgr.mainPlayer.transform.position - Vector3.up;
            float anglediff = Vector3.Angle(-diff, transform.up);
            // The turn step grows with the remaining angle. At 60 frames per second, 90 degrees
            // gives about 57.3 × 0.0167 × 90 / 15 ≈ 5.7 degrees per frame.
            float angleMove = Mathf.Rad2Deg * Time.deltaTime * anglediff / 15;
            // Once the step would overshoot, the fly snaps to face the target, and turnDir 0 keeps
            // it aimed straight at the target from then on.
            if(anglediff < angleMove)
            {
                angleMove = anglediff;
                turnDir = 0;
            }
            if(turnDir == 0)
            {
                transform.up = -diff;
            }
            else
            {
                Vector3 angle = transform.localEulerAngles;
                // Until then it turns about z in the direction that Attack chose from which side
                // of the target it was on.
                angle.z += turnDir * angleMove;
                transform.localEulerAngles = angle;
            }

            float move = diff.magnitude;
            // The speed is the distance to the target, capped at speed, so the fly slows as it
            // closes in.
            if (move > speed)
            {
                move = speed;
            }
            transform.position += transform.up * Time.deltaTime * move;
        }
    }

    public void Move(float md)
    {
        if (!flying && render.sprite != animDone)
        {
            Vector3 pos = transform.localPosition;
            pos.x += md;
            transform.localPosition = pos;

            Anim();
        }
    }

    public void Anim()
    {
        if (render.sprite != animDone)
        {
            // Swapping with animFlip on each call alternates between two frames.
            Sprite tmp = render.sprite;
            render.sprite = animFlip;
            animFlip = tmp;

            if(trail != null)
            {
                trail.emitting = true;
            }
        }
    }

    public void Attack()
    {
        flying = true;
        if (PlayerMgr.plyMgr != null && PlayerMgr.plyMgr.mainPlayer != null)
        {
            Vector3 diff = transform.position - PlayerMgr.plyMgr.mainPlayer.transform.position - Vector3.up;
            if(diff.x >= 0)
            {
                turnDir = -1;
            }
            else if(diff.x < 0)
            {
                turnDir = 1;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        TestCtrl ctrl = collision.transform.parent ? collision.transform.parent.GetComponent<TestCtrl>() : null;
        if(ctrl)
        {

            transform.localScale = new Vector3(touchScale, touchScale, touchScale);
            hp -= 1;
            Collider2D[] colliders = collision.transform.parent.GetComponentsInChildren<Collider2D>();
            if (hp <= 0)
            {
                // A dynamic body with a solid collider makes the finished fly fall and collide
                // like a normal object.
                gameObject.layer = 0;
                if(trail != null)
                {
                    trail.emitting = false;
                }
                rigid.bodyType = RigidbodyType2D.Dynamic;
                coll.isTrigger = false;
                render.sprite = animDone;
                flying = false;

                Vector2 vel = Vector2.zero;
                float count = 0;
                for (int i = 0; i < colliders.Length; ++i)
                {
                    if (!colliders[i].isTrigger && colliders[i].attachedRigidbody.bodyType == RigidbodyType2D.Dynamic)
                    {
                        // Momentum is summed and divided by the body count. Two bodies of mass 1
                        // moving at (4,0) and (2,0) add (3,0) to the fly's velocity.
                        vel += colliders[i].attachedRigidbody.velocity * colliders[i].attachedRigidbody.mass;
                        count += 1;
                    }
                    colliders[i].attachedRigidbody.velocity = Vector2.zero;
                }
                if(count > 0)
                {
                    rigid.velocity += vel / count;
                }
            }
            else
            {
                for (int i = 0; i < colliders.Length; ++i)
                {
                    colliders[i].attachedRigidbody.velocity = Vector2.zero;
                }
            }

            if (sound != null)
            {
                sound.Play();
            }
        }
    }
}
