/*
 * Drags a rope by its first child segment: Start makes that segment kinematic so physics stops
 * moving it, and Update moves it to the cursor's world position each frame.
 */
using UnityEngine;

public class DragRopeWithMouse : MonoBehaviour
{
    public Rope rope; // Rope 组件
    private Transform firstSegment; // 第一个绳段的 Transform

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

        if (rope != null)
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // MovePosition takes effect at the next physics step rather than teleporting the body
            // at once.
            firstSegment.GetComponent<Rigidbody2D>().MovePosition(mousePosition);
        }
    }
}
