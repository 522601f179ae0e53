/*
 * Starts the named Animator state at a random point in its cycle.
 */
using UnityEngine;

public class AnimatorRandom : MonoBehaviour
{
    public string animName = "idle";
    private Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>();
        anim.CrossFade(animName, 0, 0, Random.Range(0f, 1f));
    }
}
