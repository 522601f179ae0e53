/*
 * Once Work is called, sends the child Flys to attack one at a time, every attackTime seconds,
 * playing its sound for each. Meanwhile the flies not yet attacking sway together from side to
 * side, and those already sent keep flipping their animation frames.
 */
using UnityEngine;

public class FlysMgr : GoalGetOperater
{
    private Flys[] flys;
    public float attackTime = 1;
    private int attackIdx = -1;
    private float attackTimer;
    public float moveRate = 0.1f;
    private float moveTimer;
    public float moveSpeed = 2;
    private float curMoveDist;
    public float moveDist = 1;
    private AudioSource sound;

    private void Start()
    {
        flys = GetComponentsInChildren<Flys>();
        attackTimer = attackTime;
        moveTimer = 0;
        sound = GetComponent<AudioSource>();
    }

    public override void Work()
    {
        attackIdx = 0;
    }

    protected override void Update()
    {
        // attackIdx is -1 until Work is called, and afterwards counts the flies already sent to
        // attack.
        if(attackIdx >= 0)
        {
            attackTimer -= Time.deltaTime;
            if (attackTimer <= 0)
            {
                attackTimer = attackTime;
                if (attackIdx < flys.Length)
                {
                    if (sound != null)
                    {
                        sound.Play();
                    }
                    flys[attackIdx].Attack();
                    attackIdx++;
                }
            }

            moveTimer -= Time.deltaTime;
            if (moveTimer <= 0)
            {
                moveTimer = moveRate;
                float move = moveSpeed * moveRate;
                curMoveDist += move;
                // The direction flips once the total offset exceeds moveDist. With speed 2 and
                // rate 0.1 each step adds 0.2, so the sixth step reaches 1.2 and flips. The flip
                // comes before the flies move, so that step already moves them back.
                if(Mathf.Abs(curMoveDist) > moveDist)
                {
                    moveSpeed = -moveSpeed;
                }
                for(int i = attackIdx; i < flys.Length; ++i)
                {
                    flys[i].Move(moveSpeed * moveRate);
                }
                for (int i = 0; i < attackIdx; ++i)
                {
                    flys[i].Anim();
                }
            }
        }
    }
}
