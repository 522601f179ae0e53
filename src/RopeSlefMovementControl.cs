/*
 * Sways the rope's first child segment left and right on its own: Start makes it kinematic, and
 * Update sets its horizontal velocity from the running time.
 */
using UnityEngine;

public class RopeSlefMovementControl : MonoBehaviour
{
    public Rope rope; // Rope 组件
    private Transform firstSegment; // 第一个绳段的 Transform

    private float elapsedTime = 0.0f; // 记录已经经过的时间


    // Start is called before the first frame update
    void Start()
    {
        if (rope == null)
        {
            rope = GetComponent<Rope>();
        }
        if (rope != null)
        {
            firstSegment = rope.transform.GetChild(0); // 假设第一个绳段是第一个子对象
            firstSegment.GetComponent<Rigidbody2D>().isKinematic = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // 更新经过的时间
        elapsedTime += Time.deltaTime;

        if (rope != null)
        {
            // A velocity of 2·sin(t) swings between +2 and −2 units per second, one full cycle
            // every 2π seconds.
            firstSegment.GetComponent<Rigidbody2D>().velocity = new Vector2(2f* Mathf.Sin(elapsedTime), 0);
        }
    }
}
