/*
 * Singleton that builds and extends a run. On game start it spawns the selected level's player
 * path, a player that navigates it, and the first level segment. Each level-end trigger hit then
 * spawns another segment after a delay, each one faster up to a cap. The level choice arrives
 * through LevelSelectUI.OnSelectLevel and must come before game start, because StartingSpawn reads
 * curLevelInfo. The level-end subscription exists only between StartingSpawn and StopSpawn, and
 * both cancel any pending delayed spawn.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class LevelSpawner : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so the instance that awoke last is the one used. LevelContentSpawner
    /// reads spawnStart, levelContents, curLevelInfo and firstLevelComplete through it.
    /// </summary>
    public static LevelSpawner i;

    [Header("Anchors and Helpers")]
    public Transform spawnStart;
    public Transform spawnClean;
    public Transform playerAnchorPoint;
    public Transform playArea;
    public GameObject curPlayer;
    public GameObject curLevelPlayerPath;
    public GameObject curLevelObject;

    /// <summary>
    /// Number of speed steps applied so far; it resets on each start and stops at
    /// scrollSpdAddTimes.
    /// </summary>
    private int curScrollSpdAddTimes;

    [Space(10)]
    public GameObject[] levelContents;

    [Header("Settings")]
    [Space(10)]
    public float scrollSpdAdd = 0.65f;
    public int scrollSpdAddTimes = 4;
    public float powerUpScrollSpdAdd = 1f;

    [HideInInspector] public LevelInfo curLevelInfo;
    [HideInInspector] public bool firstLevelComplete;

    private string delaySpawnLevelTag;

    private void Awake() {

        i = this;

        delaySpawnLevelTag = this.GetHashCode() + "DelaySpawnLevel";

        LevelSelectUI.OnSelectLevel += GetLevelInfo;
        GameStateManager.OnGameStart += StartingSpawn;
        GameStateManager.OnGameExit += StopSpawn;
    }

    private void OnDestroy() {
        LevelSelectUI.OnSelectLevel -= GetLevelInfo;
        GameStateManager.OnGameStart -= StartingSpawn;
        GameStateManager.OnGameExit -= StopSpawn;
        LevelEndTrigger.OnLevelEndTriggerHit -= DelaySpawnLevel;
    }

    private void GetLevelInfo(LevelInfo levelInfo) {

        curLevelInfo = levelInfo;
    }

    private void StopSpawn() {

            Timing.KillCoroutines(delaySpawnLevelTag);

        LevelEndTrigger.OnLevelEndTriggerHit -= DelaySpawnLevel;
    }

    private void StartingSpawn() {

            Timing.KillCoroutines(delaySpawnLevelTag);

        // The subscription is added here and removed by StopSpawn and OnDestroy.
        LevelEndTrigger.OnLevelEndTriggerHit += DelaySpawnLevel;

        // Clearing this makes new content use the first-pass spawn chances again.
        firstLevelComplete = false;

        curScrollSpdAddTimes = 0;

        curLevelPlayerPath = curLevelInfo.playerPath;
        curLevelObject = curLevelInfo.level;

        // The path is spawned at the player anchor under playArea, and the player navigator is
        // then bound to it.
        PathInfo path = ObjectPool.Spawn(curLevelPlayerPath, playArea, playerAnchorPoint.position).GetComponent<PathInfo>();

        PathNav pathNav = ObjectPool.Spawn(curPlayer, playArea, playerAnchorPoint.position).GetComponent<PathNav>();
        pathNav.moveSpd = curLevelInfo.playerMoveSpd;
        pathNav.path = path;
        path.name = "Player Path";
        // _NavUpdate re-reads moveSpd after its 0.2 s wait, so the speed assigned above is the one
        // used.
        pathNav.RunNavigator();

        LevelScroller levelScroller = ObjectPool.Spawn(curLevelObject, playArea, transform.position).GetComponent<LevelScroller>();

        // The booster key only needs to exist; its stored value is not read.
        if (PlayerPrefs.HasKey("PowerUp_Booster")) {
            levelScroller.scrollSpd += powerUpScrollSpdAdd;
        }
    }

    private void DelaySpawnLevel() {

        Timing.KillCoroutines(delaySpawnLevelTag);
        Timing.RunCoroutine(_DelaySpawnLevel(), delaySpawnLevelTag);
    }

    private IEnumerator<float> _DelaySpawnLevel() {

        // The first hit waits 3 s and sets firstLevelComplete, which switches content to the loop
        // chances; later hits wait 1 s.
        if (!firstLevelComplete) {

            firstLevelComplete = true;

            yield return Timing.WaitForSeconds(3f);
        } else {

            yield return Timing.WaitForSeconds(1f);
        }

        LevelScroller levelScroller = ObjectPool.Spawn(curLevelObject, playArea, transform.position).GetComponent<LevelScroller>();

        // With scrollSpdAdd 0.65 and a cap of 4, successive segments gain 0.65, 1.30, 1.95, 2.60
        // and then 3.25, which repeats. The counter stops at 4, so the factor stays at 5.
        levelScroller.scrollSpd += scrollSpdAdd * (curScrollSpdAddTimes + 1);

        if (PlayerPrefs.HasKey("PowerUp_Booster")) {
            levelScroller.scrollSpd += powerUpScrollSpdAdd;
        }

        if (curScrollSpdAddTimes < scrollSpdAddTimes) {
            curScrollSpdAddTimes++;
        }
    }
}
