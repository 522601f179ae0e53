/*
 * Shows a character's face as a sprite picked at random from the set for its current state. Update
 * picks a new sprite whenever the timer runs out, roughly every faceTime ± 0.5 seconds. Jump,
 * Attack and Hit swap the sprite at once, while Water, Idle and WinLoss zero the timer so that
 * Update picks on the next frame. Face mirrors the sprite and its offset for the facing direction.
 */
using UnityEngine;

public class FaceCtrl : MonoBehaviour
{
    public Vector3 hOffset;
    public float faceTime = 0.5f;
    public enum State
    {
        idle,
        jump,
        attack,
        hit,
        water,
        win,
        loss,
        max,
    }

    public State faceState;
    public Sprite[] idleFaces;
    public Sprite[] jumpFaces;
    public Sprite[] attackFaces;
    public Sprite[] hitFaces;
    public Sprite[] waterFaces;
    public Sprite[] winFaces;
    public Sprite[] lossFaces;

    private SpriteRenderer sprite;
    private float faceTimer = 0;

    private void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        faceTimer -= Time.deltaTime;
        if(faceTimer <= 0)
        {
            switch(faceState)
            {
                case State.idle:
                    // With faceTime 0.5 or less, the jitter can give a timer of zero or below, and
                    // then the face changes again on the next frame.
                    faceTimer = faceTime + Random.Range(-0.5f, 0.5f);
                    // Each face array must be non-empty, because an empty array makes index 0 out
                    // of range.
                    sprite.sprite = idleFaces[Random.Range(0, idleFaces.Length)];
                    break;
                case State.water:
                    faceTimer = faceTime + Random.Range(-0.5f, 0.5f);
                    sprite.sprite = waterFaces[Random.Range(0, waterFaces.Length)];
                    break;
                case State.win:
                    faceTimer = faceTime + Random.Range(-0.5f, 0.5f);
                    sprite.sprite = winFaces[Random.Range(0, winFaces.Length)];
                    break;
                case State.loss:
                    faceTimer = faceTime + Random.Range(-0.5f, 0.5f);
                    sprite.sprite = lossFaces[Random.Range(0, lossFaces.Length)];
                    break;
                case State.jump:
                    faceTimer = faceTime + Random.Range(-0.5f, 0.5f);
                    sprite.sprite = jumpFaces[Random.Range(0, jumpFaces.Length)];
                    break;
                // attack and hit have no case, so when their timer runs out the state falls back
                // to idle. Because the timer stays at or below zero, the idle face appears one
                // frame later.
                default:
                    faceState = State.idle;
                    break;
            }
        }
    }

    public void Face(bool right)
    {
        sprite.flipX = !right;
        Vector3 pos = hOffset;
        if(!right)
        {
            // Facing left negates the x of hOffset, so (0.2, 1, 0) becomes (-0.2, 1, 0).
            pos.x = -pos.x;
        }
        transform.localPosition = pos;
    }

    public void Jump()
    {
        faceState = State.jump;
        sprite.sprite = jumpFaces[Random.Range(0, jumpFaces.Length)];
        faceTimer = faceTime + Random.Range(-0.5f, 0.5f);
    }

    public void Attack()
    {
        faceState = State.attack;
        sprite.sprite = attackFaces[Random.Range(0, attackFaces.Length)];
        faceTimer = faceTime + Random.Range(-0.5f, 0.5f);
    }

    public void Hit()
    {
        faceState = State.hit;
        sprite.sprite = hitFaces[Random.Range(0, hitFaces.Length)];
        faceTimer = faceTime + Random.Range(-0.5f, 0.5f);
    }

    public void Water()
    {
        faceState = State.water;
        faceTimer = 0;
    }

    public void Idle()
    {
        faceState = State.idle;
        faceTimer = 0;
    }

    public void WinLoss(bool win)
    {
        faceState = win ? State.win : State.loss;
        faceTimer = 0;
    }
}
