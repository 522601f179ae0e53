/*
 * Holds the player's saved progress as five ints and registers itself as the static gameData in
 * Awake, where it also loads. Save first pulls the live values from the level manager and main
 * player through FetchData, then writes them to PlayerPrefs. Subclasses can replace Save and Load
 * with another store. Reset clears the run but leaves maxLevel, so unlocks survive.
 */
using UnityEngine;

public class LocalPref : MonoBehaviour
{
    public static LocalPref gameData;

    /// <summary>
    /// Kept out of serialization, so the values come only from Load and FetchData.
    /// </summary>
    [System.NonSerialized]
    public int curLevel;
    [System.NonSerialized]
    public int maxLevel;
    [System.NonSerialized]
    public int curGoal;
    [System.NonSerialized]
    public int curStar;
    [System.NonSerialized]
    public int curFellow;

    /// <summary>
    /// Makes Load a one-time operation per instance.
    /// </summary>
    protected bool loaded;

    private void Awake()
    {
        gameData = this;
        Load();
    }

    public void Reset()
    {
        // Setting the index to -1 makes FetchData compute curLevel as -1 + 1 = 0 when Save runs
        // below.
        LevelMgr.levelMgr.curLevelIdx = -1;
        curLevel = 0;
        curGoal = 0;
        curStar = 0;
        curFellow = 0;
        if(PlayerMgr.plyMgr.mainPlayer != null)
        {
            PlayerMgr.plyMgr.mainPlayer.stat.goals = 0;
            PlayerMgr.plyMgr.mainPlayer.stat.stars = 0;
            PlayerMgr.plyMgr.mainPlayer.stat.fellows = 0;
        }
        GoalScoreCtrl.UpdateUIGoal();
        StarScoreCtrl.UpdateUIStars();
        Save();
    }

    public virtual void FetchData()
    {
        // Saves the level after the current one: with index 4 it stores 5. If level 5 does not
        // exist, it stores 0.
        curLevel = LevelMgr.levelMgr.curLevelIdx + 1;
        if (!LevelMgr.levelMgr.findLevel(curLevel))
        {
            curLevel = 0;
        }
        // maxLevel only ever grows.
        if (this.curLevel > this.maxLevel) this.maxLevel = this.curLevel;
        // With no main player, the previous goal, star and fellow counts are kept.
        if (PlayerMgr.plyMgr.mainPlayer != null)
        {
            curGoal = PlayerMgr.plyMgr.mainPlayer.stat.goals;
            curStar = PlayerMgr.plyMgr.mainPlayer.stat.stars;
            curFellow = PlayerMgr.plyMgr.mainPlayer.stat.fellows;
        }
    }

    public virtual void Save()
    {
        FetchData();
        PlayerPrefs.SetInt("curLevel", this.curLevel);
        PlayerPrefs.SetInt("maxLevel", this.maxLevel);
        PlayerPrefs.SetInt("curGoal", this.curGoal);
        PlayerPrefs.SetInt("curStar", this.curStar);
        PlayerPrefs.SetInt("curFellow", this.curFellow);
    }

    public virtual void Load()
    {
        if (!loaded)
        {
            // GetInt returns 0 for keys never saved, so a first run loads all zeros.
            this.curLevel = PlayerPrefs.GetInt("curLevel");
            this.maxLevel = PlayerPrefs.GetInt("maxLevel");
            this.curGoal = PlayerPrefs.GetInt("curGoal");
            this.curStar = PlayerPrefs.GetInt("curStar");
            this.curFellow = PlayerPrefs.GetInt("curFellow");
            loaded = true;
        }
    }

    private void Update()
    {
        // The L key forces a save at any time.
        if (Input.GetKeyDown(KeyCode.L))
        {
            Save();
        }
    }
}
