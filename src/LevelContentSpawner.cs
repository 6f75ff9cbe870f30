/*
 * Spawns one pooled content object at a marker object's position once that marker scrolls down
 * past the level spawner's start line. On enable, a tagged MEC coroutine checks the marker's
 * height every 0.05 seconds. When the marker reaches LevelSpawner.i.spawnStart, SpawnContent
 * matches its lowercased name against LevelSpawner.i.levelContents, rolls a percentage against a
 * per-kind chance and spawns the match as a child. Stars whose PlayerPrefs key exists, and all
 * stars once the first level is complete, become shards instead. After the first level completes,
 * the loop chances replace the first-pass ones.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class LevelContentSpawner : MonoBehaviour {

    /// <summary>
    /// Per-instance coroutine tag built from the hash code, so that KillCoroutines stops only this
    /// instance's wait.
    /// </summary>
    private string waitTag;

    /// <summary>
    /// Percent chances per content kind. A roll from 0 to 99 spawns the item when it does not
    /// exceed the chance: 70 spawns on rolls 0 through 70, which is 71 of 100. The Loop values
    /// apply once LevelSpawner.i.firstLevelComplete is set.
    /// </summary>
    [Header("Content Settings")]
    [Range(0, 100)] private int asteroidChance = 70;
    [Range(0, 100)] private int asteroidLoopChance = 75;
    [Range(0, 100)] private int moveAsteroidChance = 65;
    [Range(0, 100)] private int moveAsteroidLoopChance = 70;
    [Range(0, 100)] private int mineChance = 55;
    [Range(0, 100)] private int mineLoopChance = 75;
    [Range(0, 100)] private int shardChance = 50;
    [Range(0, 100)] private int shardLoopChance = 60;
    [Range(0, 100)] private int shootingStarChance = 65;
    [Range(0, 100)] private int shootingStarLoopChance = 85;

    /// <summary>
    /// Raised only after a shooting star passes its roll, just before that star is spawned.
    /// </summary>
    public static event System.Action OnShootingStarSpawned;

    /// <summary>
    /// Stopping the wait here keeps a disabled or pooled marker from spawning content later.
    /// </summary>
    private void OnDisable() {

        Hide();
    }

    private void OnDestroy() {

        Hide();
    }

    private void OnEnable() {

        // The tag is built once and reused on later enables, so Hide and OnEnable always target
        // the same coroutine.
        if (waitTag == null) {
            waitTag = this.GetHashCode() + "Wait";
        }

        // Killing first means re-enabling a pooled marker never leaves two waits running.
        Timing.KillCoroutines(waitTag);
        Timing.RunCoroutine(Wait(), waitTag);
    }

    private IEnumerator<float> Wait() {

        float spawnThresholdY = LevelSpawner.i.spawnStart.position.y;

        // The threshold is read once; the loop ends when y is at or below it.
        while (transform.position.y > spawnThresholdY) {

            yield return Timing.WaitForSeconds(0.05f);
        }

        SpawnContent();
    }

    private void SpawnContent() {

        // Prefab names are lowercased too, so matching ignores case.
        string contentName = gameObject.name.ToLower();

        bool looping = false;

        if (LevelSpawner.i.firstLevelComplete) {
            looping = true;
        }

        // For "star 3", Substring(5) gives "3", so the key checked is the level name plus
        // "_Star_3".
        List<string> shardCheckList = new List<string>() { "star 1", "star 2", "star 3", "star 4", "star 5" };

        if (shardCheckList.Contains(contentName)) {

            if (looping || PlayerPrefs.HasKey(LevelSpawner.i.curLevelInfo.name + "_Star_" + int.Parse(contentName.Substring(5)).ToString())) {
                contentName = "shard";
            }
        }

        List<string> moveAsteroid = new List<string>() { "moving asteroid h", "moving asteroid v", "moving asteroid dr", "moving asteroid dl", "moving asteroid c" };
        List<string> shootingStar = new List<string>() { "shooting star" };

        if (contentName.Equals("asteroid")) {
            // The integer roll is 0 to 99: rolls 0–29 give a (30%), 30–59 give b (30%) and 60–99
            // give c (40%).
            int asteroidMaterial = Random.Range(0, 100);

            if (asteroidMaterial < 30) {
                contentName = "asteroid a";
            } else if (asteroidMaterial < 60) {
                contentName = "asteroid b";
            } else {
                contentName = "asteroid c";
            }
        }


        // Only the first prefab with a matching name is used, because both a failed roll and a
        // spawn end the loop. A matching name not covered by any branch spawns unconditionally.
        for (int i = 0; i < LevelSpawner.i.levelContents.Length; i++) {

            if (LevelSpawner.i.levelContents[i].name.ToLower().Equals(contentName)) {

                int spawnChance = Random.Range(0, 100);

                if (contentName.Equals("asteroid a") || contentName.Equals("asteroid b") || contentName.Equals("asteroid c")) {

                    // && binds tighter than ||, so only the chance for the current pass is tested.
                    // With asteroidChance 70, a roll of 71 skips the spawn.
                    if (!looping && spawnChance > asteroidChance || looping && spawnChance > asteroidLoopChance) {
                        break;
                    }
                } else if (moveAsteroid.Contains(contentName)) {

                    if (!looping && spawnChance > moveAsteroidChance || looping && spawnChance > moveAsteroidLoopChance) {
                        break;
                    }
                } else if (contentName.Equals("shard")) {

                    if (!looping && spawnChance > shardChance || looping && spawnChance > shardLoopChance) {
                        break;
                    }
                } else if (contentName.Equals("mine")) {

                    if (!looping && spawnChance > mineChance || looping && spawnChance > mineLoopChance) {
                        break;
                    }
                } else if (shootingStar.Contains(contentName)) {

                    if (!looping && spawnChance > shootingStarChance || looping && spawnChance > shootingStarLoopChance) {
                        break;
                    }

                    if (OnShootingStarSpawned != null) {
                        OnShootingStarSpawned();
                    }
                }

                // The spawned object is parented to this marker and keeps the prefab's own
                // rotation.
                ObjectPool.Spawn(LevelSpawner.i.levelContents[i], transform, Vector3.zero, LevelSpawner.i.levelContents[i].transform.rotation);

                break;
            }
        }
    }

    private void Hide() {

        Timing.KillCoroutines(waitTag);
    }
}
