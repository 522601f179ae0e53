/*
 * Spawns a timed shower of drop prefabs inside a rectangle around this object once Work is
 * triggered, speeding up as it goes. After the last drop, it tells the goal mover to start moving.
 */
using UnityEngine;

public class PaintDropGenerate : GoalGetOperater
{
    public UnityEngine.Object dropPrefab;

    public Vector3 generateAreaOffset = Vector3.zero;
    public Vector3 generateAreaSize = Vector3.one;

    public int totGenereate = 100;
    private int curGenerate = 0;

    public float generateMaxTime = 3f;
    public float generateMinTime = 0.3f;
    private float generateTimer = 0;

    public ItemMover goal;

    // Use this for initialization
    void Start()
    {
        // Starts at the total, so nothing spawns until Work resets the count.
        curGenerate = totGenereate;
    }

    public override void Work()
    {
        // The first drop waits the full maximum interval. Work also enables a sibling TweenEular
        // if there is one.
        generateTimer = generateMaxTime;
        curGenerate = 0;
        TweenEular tw = GetComponent<TweenEular>();
        if (tw)
        {
            tw.enabled = true;
        }
    }

    /// <summary>
    /// Does not call base.Update.
    /// </summary>
    protected override void Update()
    {
        // The countdown pauses whenever touch input is disabled.
        if (curGenerate< totGenereate && TouchBtn.touchEnable)
        {
            generateTimer -= Time.deltaTime;
            if (generateTimer <= 0)
            {
                // Each drop is created as a child of this object.
                GameObject obj = (GameObject)GameObject.Instantiate(dropPrefab, transform);
                // Picks a random point in a rectangle of generateAreaSize centred on
                // generateAreaOffset. A z of -0.1 places the drop in front of this object.
                obj.transform.position = transform.position + new Vector3(Random.Range(generateAreaOffset.x - 0.5f * generateAreaSize.x, generateAreaOffset.x + 0.5f * generateAreaSize.x),
                    Random.Range(generateAreaOffset.y - 0.5f * generateAreaSize.y, generateAreaOffset.y + 0.5f * generateAreaSize.y), -0.1f);
                curGenerate++;
                // The interval shrinks linearly with progress. With max 3, min 0.3 and 100 drops,
                // the wait after the 50th drop is 1.65 seconds.
                generateTimer = Mathf.Lerp(generateMaxTime, generateMinTime, (float)curGenerate / totGenereate);
                // The goal starts only once, when the count first reaches the total.
                if(curGenerate== totGenereate)
                {
                    if (goal != null)
                    {
                        goal.StartMove = true;
                    }
                }
            }
        }
        
    }
}
