/*
 * Renders one maze block that stays invisible until its parent MazeGenerate calls Flash with the
 * block's distance from the player. Flash sets a peak alpha that falls off with distance. For 1
 * second by default, Update blends from the current alpha toward that peak, with a travelling
 * pulse added, then snaps back to transparent.
 */
using UnityEngine;

public class MazeBlock : MonoBehaviour
{
    private MazeGenerate maze;
    private SpriteRenderer sprite;
    private static Color hollowWhite = new Color(1, 1, 1, 0);
    private float maxTrans = 0.8f;
    private float flashTimer = 0;
    private float dist;

    private float tgtTrans;
    private float orgTrans;


    // Use this for initialization
    void Start()
    {
        maze = GetComponentInParent<MazeGenerate>();
        sprite = GetComponent<SpriteRenderer>();
        sprite.color = hollowWhite;
    }

    public void Flash(float d)
    {
        dist = d;
        flashTimer = maze.flashTime;
        // Squared falloff. With range 3 and distance 1.5, the target alpha is 0.8 * 0.5^2 = 0.2;
        // at distance 0 it is the full 0.8.
        tgtTrans = maxTrans * Mathf.Pow((maze.flashRange - dist) / maze.flashRange,2);
        orgTrans = sprite.color.a;

    }

    // Update is called once per frame
    void Update()
    {
        if (flashTimer > 0)
        {
            // The timer fraction goes from 1 to 0, so the blend moves from the alpha at the time
            // of the call toward the target.
            float curTrans = Mathf.Lerp(tgtTrans, orgTrans, flashTimer / maze.flashTime);
            flashTimer -= Time.deltaTime;
            if (flashTimer < 0)
            {
                flashTimer = 0;
            }
            // A sine phased by distance, raised to the tenth power, gives a narrow ripple that
            // boosts alpha up to four times.
            float trans = Mathf.Max(curTrans, curTrans * 4f * Mathf.Pow(Mathf.Sin(dist - Time.time* 2 * Mathf.PI / maze.flashTime)*0.5f+0.5f,10));
            sprite.color = new Color(1, 1, 1, trans);
        }
        else
        {
            sprite.color = hollowWhite;
        }
    }
}
