/*
 * Builds a fixed pool of droplets once, in Start, from the drop prefab, parents them under a
 * hidden holder, scales each one, and then starts spawning right away. Spawn picks one of two
 * paths: when DelayBetweenParticles is zero it launches every inactive droplet at once; otherwise
 * a coroutine walks the pool again and again, relaunching any inactive droplet one per delay.
 * Restore deactivates every droplet and sets _breakLoop, which ends that coroutine; StopSpawner
 * also stops the one Spawn last started. The static instance is set in Awake, so RunSpawner and
 * StopSpawner act on the spawner that awoke last.
 */
namespace Water2D
{
    using UnityEngine;

    public class Water2D_Spawner : MonoBehaviour
    {
        /// <summary>
        /// Number of drops in scene now
        /// </summary>
        public int AllBallsCount { get; private set; }

        /// <summary>
        /// Are there drops in the scene?
        /// </summary>
        public bool IsWaterInScene { get; private set; }

        /// <summary>
        /// Instance of script
        /// </summary>
        public static Water2D_Spawner instance;

        /// <summary>
        /// Size of drops
        /// </summary>
        [Range(0.0f, 2.0f)]
        public float size = 0.45f;

        /// <summary>
        /// Objects of drops
        /// </summary>
        public GameObject[] WaterDropsObjects;

        /// <summary>
        /// drop in game
        /// </summary>
        public GameObject drop;
        
        /// <summary>
        /// Lifetime of each particle
        /// </summary>
        public float LifeTime = 5.0f;

        /// <summary>
        /// delay spawn each next particle
        /// </summary>
        public float DelayBetweenParticles = 0.05f;

        /// <summary>
        /// Initial speed of drops
        /// </summary>
        public Vector2 initSpeed = new Vector2(0.0f, 0.0f);

        /// <summary>
        /// Random speed size on x and y coordinates
        /// </summary>
        public Vector2 speedRandom = new Vector2(0.0f, 0.0f);

        /// <summary>
        /// random deviation off drops
        /// </summary>
        public float sizeRandom;

        /// <summary>
        /// Use can set random pos for drop spawning
        /// x - left range
        /// y - right range
        /// </summary>
        public Vector2 range = new Vector2(0.0f, 0.0f);

        /// <summary>
        /// Stops the spawning loop
        /// </summary>
        private bool _breakLoop;

        /// <summary>
        /// The spawning loop Spawn last started, which StopSpawner stops
        /// </summary>
        private Coroutine _loop;

        /// <summary>
        /// Power of color (Not used)
        /// </summary>
        public float colorPower = 1.0f;

        /// <summary>
        /// empty GameObject, where spawn all particles
        /// </summary>
        private GameObject _parent;

        private void Awake()
        {
            // Assigned in Awake so the static methods can find it; with several spawners the last
            // one to awake is the one kept.
            instance = this;
        }

        /// <summary>
        /// Manual run spawning of system
        /// </summary>
        public static void RunSpawner()
        {
            if (instance != null)
                instance.Spawn();
        }

        /// <summary>
        /// Run manual stop of spawner and restore all drops on scene
        /// </summary>
        public static void StopSpawner()
        {
            if (instance != null)
            {
                // Restore sets _breakLoop, which the loop coroutine checks before each drop and
                // then exits; a RunSpawner before then clears it, so the loop is stopped as well.
                instance.Restore();
                if (instance._loop != null)
                    instance.StopCoroutine(instance._loop);
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            _parent = new GameObject("_metaBalls");
            _parent.hideFlags = HideFlags.HideInHierarchy; // make parent object invisible in hierarchy window

            // create all particles
            for (int i = 0; i < WaterDropsObjects.Length; i++)
            {
                // Every slot is overwritten, so the array length set in the inspector fixes the
                // pool size.
                WaterDropsObjects[i] = Instantiate(drop, gameObject.transform.position, new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));

                MetaballParticleClass currentMeta = WaterDropsObjects[i].GetComponent<MetaballParticleClass>();
                currentMeta.Active = false;
                // For example, size 0.45 with sizeRandom 0.2 gives a uniform scale between 0.36
                // and 0.54.
                float currentSize = size * Random.Range(1.0f - sizeRandom, 1.0f + sizeRandom);
                currentMeta.orgSize = new Vector3(currentSize, currentSize, currentSize);

                // The hidden holder keeps the pooled drops out of the hierarchy, and each drop
                // takes the spawner's layer.
                WaterDropsObjects[i].transform.SetParent(_parent.transform);
                WaterDropsObjects[i].transform.localScale = currentMeta.orgSize;
                WaterDropsObjects[i].layer = gameObject.layer;
            }
            // This counts the whole pool, not the drops active at the moment.
            AllBallsCount = WaterDropsObjects.Length;

            Spawn();
        }

        /// <summary>
        /// Spawning water system
        /// </summary>
        public void Spawn()
        {
            //Without delay
            if (DelayBetweenParticles == 0.0f)
            {
                // Returns early, so no coroutine starts and _breakLoop plays no part on this path.
                SpawnAll();
                return;
            }
            //With delay
            _loop = StartCoroutine(loop(gameObject.transform.position, 0.0f, true));
        }

        /// <summary>
        /// Spawn all drops at once
        /// </summary>
        public void SpawnAll()
        {
            SpawnAllParticles(gameObject.transform.position, AllBallsCount);
        }

        /// <summary>
        /// Restore all drops in scene
        /// </summary>
        public void Restore()
        {
            IsWaterInScene = false;
            // Only loop reads this flag, and loop resets it to false each time it starts.
            _breakLoop = true;
            for (int i = 0; i < WaterDropsObjects.Length; i++)
            {
                if (WaterDropsObjects[i].GetComponent<MetaballParticleClass>().Active)
                    WaterDropsObjects[i].GetComponent<MetaballParticleClass>().Active = false;
            }
            // Rotation and initSpeed are both zeroed, so the next spawn launches drops with no
            // base speed unless initSpeed is set again.
            gameObject.transform.localEulerAngles = Vector3.zero;
            initSpeed = new Vector2(0.0f, 0.0f);
        }


        /// <summary>
        /// Each pass visits every drop. An active drop is skipped with no wait. An inactive drop
        /// gets LifeTime, a position, activation and a velocity, then waits DelayBetweenParticles.
        /// After a full pass the coroutine waits for end of frame, so when all drops are active it
        /// does one cheap pass per frame.
        /// </summary>
        private System.Collections.IEnumerator loop(Vector3 _pos, float delay = 0.0f, bool waitBetweenDropSpawn = true)
        {
            _breakLoop = false;
            IsWaterInScene = true;
            while (true)
            {
                for (int i = 0; i < WaterDropsObjects.Length; i++)
                {
                    if (_breakLoop)
                        yield break;

                    MetaballParticleClass _c = WaterDropsObjects[i].GetComponent<MetaballParticleClass>();

                    if (!_c.Active)
                    {
                        _c.LifeTime = LifeTime;

                        Vector3 newPos = Vector3.zero;
                        // The position is drawn along a bent path: range.x across the horizontal
                        // edge plus range.y down one side, so randPos picks a point along its
                        // total length.
                        float range_ = range.x + range.y;
                        float randPos = Random.Range(0.0f, range_);
                        Vector2 newSpeed = initSpeed;

                        if (speedRandom.x != 0.0f) //random speed
                            newSpeed.x += (Random.Range(-speedRandom.x, speedRandom.x));

                        if (speedRandom.y != 0.0f)
                            newSpeed.y += Random.Range(-speedRandom.y, speedRandom.y);

                        #region random pos
                        // Rightward drops: a draw at or past range.y lands on the horizontal edge,
                        // otherwise on the left side below the spawner. With range (2,1), a draw
                        // of 2.5 gives x = 0.5, and a draw of 0.4 gives (-1, -0.4).
                        if (newSpeed.x > 0.0f)
                        {
                            if (randPos >= range.y)
                            {
                                newPos = Vector3.right * (randPos - range.y - (range.x * 0.5f));
                            }
                            else
                            {
                                newPos = Vector3.right * (-range.x * 0.5f) - Vector3.up * (randPos);
                            }
                        }
                        else if (newSpeed.x < 0.0f)
                        {
                            // Leftward drops mirror this: a draw past range.x goes down the right
                            // side at x = range.x/2, otherwise it lands on the horizontal edge.
                            if (randPos > range.x)
                            {
                                newPos = Vector3.right * (range.x * 0.5f) - Vector3.up * (randPos - range.x);
                            }
                            else
                            {
                                newPos = Vector3.right * (randPos - (range.x * 0.5f));
                            }
                        }
                        else
                        {
                            // With no horizontal speed, the drop lands uniformly across a width of
                            // range.x, centered on the spawner.
                            newPos = Vector3.right * (Random.Range(-0.5f, 0.5f) * (range.x));
                        }
#endregion

                        // The offset is applied to the spawner's current position, so moving the
                        // spawner moves where drops appear.
                        WaterDropsObjects[i].transform.position = this.transform.position + newPos;
                        _c.Active = true;

                        // Velocity is set after activation; the random part stays within
                        // ±speedRandom of initSpeed on each axis.
                        WaterDropsObjects[i].GetComponent<Rigidbody2D>().velocity = newSpeed;
                        // Spawn always passes true, so drops are spaced by the delay.
                        if (waitBetweenDropSpawn)
                            yield return new WaitForSeconds(DelayBetweenParticles);
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Spawn all particles at once!
        /// </summary>
        private void SpawnAllParticles(Vector3 _pos, int count = -1, float delay = 0.0f, bool waitBetweenDropSpawn = true)
        {
            // Every drop appears exactly at the spawner position, with no range offset.
            // IsWaterInScene becomes true even when no drop is inactive.
            IsWaterInScene = true;
            int _passCount = 0;
            for (int i = 0; i < WaterDropsObjects.Length; i++)
            {
                MetaballParticleClass _c = WaterDropsObjects[i].GetComponent<MetaballParticleClass>();

                if (!_c.Active)
                {
                    _c.LifeTime = LifeTime;

                    WaterDropsObjects[i].transform.position = this.transform.position;
                    _c.Active = true;

                    Vector2 newSpeed = initSpeed;

                    if (speedRandom.x != 0.0f) //random speed
                        newSpeed.x += (Random.Range(-speedRandom.x, speedRandom.x));

                    if (speedRandom.y != 0.0f)
                        newSpeed.y += Random.Range(-speedRandom.y, speedRandom.y);

                    WaterDropsObjects[i].GetComponent<Rigidbody2D>().velocity = newSpeed;

                    // A count of -1 means no limit. Only drops actually launched are counted, so a
                    // count of 3 launches the first three inactive drops. SpawnAll passes the pool
                    // size, which covers every drop.
                    if (count > -1)
                    {
                        _passCount++;
                        if (_passCount >= count)
                            break;
                    }
                }
            }
        }
    }
}
