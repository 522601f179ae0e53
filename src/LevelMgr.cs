/*
 * Loads levels as Resources prefabs named LevelNNN. Index -1 stands for the saved level from
 * LocalPref. loadLevel destroys the current level, creates the new one and collects its spawn
 * points. It then notifies, in order, the event listeners, PlayerMgr, SkillMgr and the star UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelMgr : MonoBehaviour {
	public static LevelMgr levelMgr;
	[System.NonSerialized]
	public Level curLevel;
	[System.NonSerialized]
	public Transform spawnPoint;
	public float spawnPointWidth=1;
	[System.NonSerialized]
	public List<Transform> spawnPoints=new List<Transform>();
	public int curLevelIdx;

	public delegate void LevelLoadFinishHandler();

	public event LevelLoadFinishHandler OnLevelLoadFinish;

	void Awake () {
		levelMgr=this;
	}

	public static void loadContinueLevel()
	{
		// -1 is the sentinel that makes the index come from saved data.
		if(levelMgr.curLevelIdx==-1)
		{
			levelMgr.curLevelIdx=LocalPref.gameData.curLevel;
		}
		// D3 pads with zeros, so index 7 becomes "Level007".
		string levelName=string.Format("Level{0:D3}",levelMgr.curLevelIdx);
		levelMgr.loadLevel(levelName);
	}

	public static void loadNextLevel()
	{
		if(levelMgr.curLevel!=null)
		{
			levelMgr.curLevel.UnloadLevelKnowledge();
		}
		levelMgr.curLevelIdx++;
		loadContinueLevel();
	}

	public static void newGameLevel()
	{
		Water2D.Water2D_Spawner.StopSpawner();
		LocalPref.gameData.Reset();
		loadContinueLevel();
	}

	public void unloadLevel()
	{
		if(curLevel!=null)
		{
			Destroy(curLevel.gameObject);
			curLevel=null;
			spawnPoint=null;	
			// Clearing is needed because loadLevel only appends.
			spawnPoints.Clear();
		}
	}

	public bool findLevel(int lvl)
	{
		// Any index up to 26 passes, including negative ones.
		return lvl<=26;
	}

	public void loadLevel(string lvl)
	{
		unloadLevel();

		Object prefab = Resources.Load("Level/" + lvl);
		// If no prefab is found, the old level is already gone and curLevel stays null.
		if(prefab != null)
		{
			GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			if(go!=null)
			{
				// The name is stripped so Level.LoadLevelKnowledge can build its path from the
				// plain level name.
				go.name=go.name.Replace("(Clone)","").Trim();
				curLevel = go.GetComponent<Level>();
				prefab = null;
				Resources.UnloadUnusedAssets();
				// The prefab must carry a Level component; curLevel is used here without a null
				// check.
				spawnPoint=curLevel.transform.Find("SpawnPoint");
				if(spawnPoint!=null)
				{
					for(int i=0;i<spawnPoint.transform.childCount;i++)
					{
						spawnPoints.Add(spawnPoint.transform.GetChild(i));
					}
				}

				if(OnLevelLoadFinish!=null)
				{
					OnLevelLoadFinish();
				}

				PlayerMgr.plyMgr.OnLevelLoadFinish();

				if(SkillMgr.skillMgr!=null)
				{
					SkillMgr.skillMgr.Reset();
				}
				StarScoreCtrl.UpdateUIStars();
			}
		}
	}
}
