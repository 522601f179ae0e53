/*
 * Gives non-player characters simulated key presses. Each instance adds itself to a shared static
 * list on Start and removes itself on destroy, so the static AllAIStart and AllAIStop switch every
 * live instance at once. While running, Update calls AIUpdate at most once per updateFreq seconds.
 * Subclasses set the move flags there, and Input maps the TestCtrl's up, right and left keys to
 * those flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIBase : MonoBehaviour
{
    protected TestCtrl npc;
    protected bool running;
    protected bool moveLeft;
    protected bool moveRight;
    protected bool moveUp;
    private float updateTimer;
    private static List<AIBase> allAI = new List<AIBase>();
    public float updateFreq = 0.25f;

    protected virtual void Start()
    {
        npc = GetComponent<TestCtrl>();
        allAI.Add(this);
    }

    protected virtual void OnDestroy()
    {
        allAI.Remove(this);
    }

    protected virtual void Update()
    {
        // With updateFreq 0.25, a frame at 10.3 after a tick at 10.0 runs AIUpdate, but a frame at
        // 10.2 does not.
        if (running && Time.time - updateTimer > updateFreq)
        {
            updateTimer = Time.time;
            AIUpdate();
        }
    }

    protected virtual void AIUpdate()
    {
        
    }

    protected virtual void AIStart()
    {
        running = true;
    }

    protected virtual void AIStop()
    {
        running = false;

        moveLeft = false;
        moveRight = false;
        moveUp = false;
    }

    public static void AllAIStart()
    {
        for (int i = 0; i < allAI.Count; i++)
        {
            allAI[i].AIStart();
        }
    }

    public static void AllAIStop()
    {
        for (int i = 0; i < allAI.Count; i++)
        {
            allAI[i].AIStop();
        }
    }

    public bool Input(KeyCode key)
    {
        if(key == npc.up)
        {
            return moveUp;
        }
        else if (key == npc.right)
        {
            return moveRight;
        }
        else if (key == npc.left)
        {
            return moveLeft;
        }
        return false;
    }
}
