/*
 * Builds a grid-shaped maze of block copies around two random winding paths, and flashes blocks
 * near the player on a timer. Generate removes the old children, marks path cells row by row, then
 * places a block in every cell not on a path. Update fires each MazeBlock within flashRange of the
 * main player every flashTime seconds.
 */
using UnityEngine;

public class MazeGenerate : MonoBehaviour
{
    public GameObject block;
    public int row = 45;
    public int col = 13;

    [System.NonSerialized]
    public Vector3 mazeBlockFlashCenter = Vector3.zero;
    public float flashTime = 1f;
    public float flashRange = 3;
    private float flashTimer = 0;
    /// <summary>
    /// Collected once in Start, so blocks added later by Generate are not flashed until the next
    /// start.
    /// </summary>
    private MazeBlock[] mbs;

    // Use this for initialization
    void Start()
    {
        mbs = GetComponentsInChildren<MazeBlock>();
        flashTimer = flashTime;
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerMgr.plyMgr!=null && PlayerMgr.plyMgr.mainPlayer!=null)
        {
            // The timer counts down only while a main player exists.
            flashTimer -= Time.deltaTime;
            if(flashTimer<=0)
            {
                mazeBlockFlashCenter = PlayerMgr.plyMgr.mainPlayer.transform.position;
                flashTimer = flashTime;
                for(int i=0; i<mbs.Length; i++)
                {
                    Vector3 d = mbs[i].transform.position - mazeBlockFlashCenter;
                    // The squared comparison avoids a square root for far blocks. Passing only
                    // blocks within range keeps the flash target alpha at or above zero.
                    if(d.sqrMagnitude<= flashRange * flashRange)
                    {
                        mbs[i].Flash(d.magnitude);
                    }
                }
            }
        }
    }

    public void Generate()
    {
        Clear();
        if (block != null)
        {
            bool[] path = new bool[col * row];
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    path[i * col + j] = false;
                }
            }

            // Two passes each start at the middle column (6 when col is 13), so the paths overlap
            // at the top row and can diverge after it.
            for (int t = 0; t < 2; t++)
            {
                int curCol = col / 2;
                for (int i = 0; i < row; i++)
                {
                    path[i * col + curCol] = true;
                    int dir = Random.Range(0, 2) > 0 ? 1 : -1;
                    if (curCol == 0) dir = 1;
                    if (curCol == col - 1) dir = -1;
                    int length = 0;
                    if (dir == 1)
                    {
                        // The integer Random.Range excludes its maximum, so a run stays inside the
                        // grid. With col 13 and curCol 6, a right run is 1 to 6 cells long, ending
                        // at column 12 at most; a left run is 1 to curCol cells, ending at column
                        // 0 at least.
                        length = Random.Range(1, col - curCol);
                    }
                    else
                    {
                        length = Random.Range(1, curCol + 1);
                    }

                    for (int j = 1; j < length + 1; j++)
                    {
                        path[i * col + curCol + dir * j] = true;
                    }
                    // The next row starts where this run ended, so consecutive rows of the path
                    // connect.
                    curCol += dir * length;
                }
            }

            BoxCollider2D bc2d = this.block.GetComponent<BoxCollider2D>();
            // The cell size is the prefab's collider size times its local scale, so blocks tile
            // with no gaps.
            float w = bc2d.size.x * bc2d.transform.localScale.x;
            float h = bc2d.size.y * bc2d.transform.localScale.y;
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    if (!path[i * col + j])
                    {
                        GameObject obj = GameObject.Instantiate(block);
                        // Named by column, then row.
                        obj.name = block.name + "_" + j + "_" + i;
                        obj.transform.parent = this.transform;
                        Vector3 pos = Vector3.zero;
                        pos.x = j * w;
                        pos.y = i * h;
                        obj.transform.localPosition = pos;
                    }
                }
            }
        }
    }

    public void Clear()
    {
        while (this.transform.childCount > 0)
        {
            Transform t = this.transform.GetChild(0);
            // Detaching first makes childCount drop on each pass. DestroyImmediate also works in
            // edit mode.
            t.parent = null;
            GameObject.DestroyImmediate(t.gameObject);
        }
    }
}
