/*
 * Moves its object along a PathInfo by advancing a 0–1 fraction each frame in a tagged MEC
 * coroutine. On enable it resets the start fraction, speed and direction, any of which may be
 * randomised, and subscribes to the input and game-state events chosen by its settings. It then
 * either starts moving or waits for an outside RunNavigator call, as LevelSpawner makes for the
 * player. Input can reverse direction or toggle pause, a hold freezes progress until the next
 * input, game end pauses and revive resumes. At the end of a non-looping path it halts, stops or
 * turns back, while a looping path wraps around. Disable or destroy stops the coroutine and
 * removes every subscription.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class PathNav : MonoBehaviour {

    public PathInfo path;
    public bool localSpacePath;
    /// <summary>
    /// When set, the object stays out of the pooling that happens on game start and exit.
    /// </summary>
    public bool disableRecycle;

    [Space(10)]
    [Header("AI Settings")]
    public bool autoActivate = false;
    public bool randomReverse = false;
    public bool startReverse;
    public InputAction inputAction;
    public bool affectedByHold;
    public PathEndAction pathEndAction;

    [Space(5)]
    [Range(0f, 1f)] public float startPoint;
    public bool randomStartPoint;
    public float moveSpd = 1f;
    public bool randomMoveSpd;
    public Vector2 randomMoveSpdRange = new Vector2(1f, 2f);

    private bool curReverse;
    /// <summary>
    /// Current position along the path as a fraction of its length.
    /// </summary>
    private float curLerp;
    private float curMoveSpd;
    private bool curPause;
    private bool curHold;

    private string navigateTag;

    public enum InputAction {
        None, Reverse, Pause
    }

    public enum PathEndAction {
        Halt, Stop, Reverse
    }

    private void OnDisable() {

        Hide();
    }

    private void OnDestroy() {

        Hide();
    }

    private void OnEnable() {

        if (navigateTag == null) {
            navigateTag = this.GetHashCode() + "Navigate";
        }

        if (!disableRecycle) {
            GameStateManager.OnGameStart += Recycle;
            GameStateManager.OnGameExit += Recycle;
        }

        Initialize();
    }

    private void Initialize() {

        curPause = false;

        // Float Random.Range includes both ends, so the start can be exactly 0 or 1.
        curLerp = randomStartPoint ? Random.Range(0f, 1f) : startPoint;
        curMoveSpd = randomMoveSpd ? Random.Range(randomMoveSpdRange.x, randomMoveSpdRange.y) : moveSpd;
        curReverse = startReverse;

        if (randomReverse) {

            // Rolls 50–99 flip the direction, a 50% chance.
            int randomReverseChance = Random.Range(0, 100);

            if (randomReverseChance >= 50) {
                curReverse = !startReverse;
            }
        }

        // Only one of the two input handlers is subscribed. Hide removes both, and removing a
        // handler that was never added has no effect.
        switch (inputAction) {
            case InputAction.Reverse:
                InputManager.OnInput += Reverse;
                break;
            case InputAction.Pause:
                InputManager.OnInput += PauseToggle;
                break;
            case InputAction.None:
            default:
                break;
        }

        curHold = false;

        // Hold is set on OnHold and cleared by the next OnInput. With inputAction Reverse, that
        // same input also flips direction.
        if (affectedByHold) {
            InputManager.OnHold += Hold;
            InputManager.OnInput += UnHold;
        }

        GameStateManager.OnGameEnd += PauseTrue;
        GameStateManager.OnGameRevive += PauseFalse;

        if (autoActivate) {
            RunNavigator();
        }
    }

    public void RunNavigator() {

        // Killing before running keeps a repeated call from running two movers.
        Timing.KillCoroutines(navigateTag);

        Timing.RunCoroutine(_NavUpdate(), navigateTag);
    }

    private IEnumerator<float> _NavUpdate() {

        yield return Timing.WaitForSeconds(0.2f);

        // Speed is rolled again after the 0.2 s wait, and this roll, or a moveSpd set after
        // spawning, is the one used.
        curMoveSpd = randomMoveSpd ? Random.Range(randomMoveSpdRange.x, randomMoveSpdRange.y) : moveSpd;

        while (true) {

            // A pause keeps the coroutine alive but skips both movement and position updates.
            if (curPause) {

                yield return 0f;
                continue;
            }

            if (!curHold) {
                // With curMoveSpd 0.5 and a 0.02 s frame, the fraction moves 0.01 per frame, so
                // the full path takes 2 s.
                curLerp += (curReverse ? -1 : 1) * Timing.DeltaTime * curMoveSpd;
            }

            if (!path.loop) {

                curLerp = Mathf.Clamp(curLerp, 0f, 1f);

                if ((curReverse && curLerp <= 0f) || (!curReverse && curLerp >= 1f)) {

                    // Reverse turns back at the end, while Halt changes nothing, so the object
                    // rests at the end but still follows later direction changes.
                    if (pathEndAction == PathEndAction.Reverse) {
                        curReverse = !curReverse;
                    } else if (pathEndAction == PathEndAction.Stop) {

                        // Stop writes the final position and ends the coroutine; only RunNavigator
                        // restarts it.
                        transform.localPosition = localSpacePath ? path.GetLocalPosition(curLerp) : path.GetPosition(curLerp);

                        yield break;
                    }
                }

            } else {
                // Wraps by whole path lengths. Forward, 1.2 becomes 0.2 and exactly 1 becomes 0;
                // in reverse, -0.1 becomes 0.9 and exactly 0 becomes 1.
                while (curReverse ? curLerp <= 0f : curLerp >= 1f) {
                    curLerp = Mathf.Clamp(curLerp + (curReverse ? 1 : -1), curReverse ? float.NegativeInfinity : 0f, curReverse ? 1f : float.PositiveInfinity);
                }
            }

            transform.localPosition = localSpacePath ? path.GetLocalPosition(curLerp) : path.GetPosition(curLerp);

            yield return 0f;
        }
    }

    private void Reverse() {

        curReverse = !curReverse;
    }

    private void PauseToggle() {

        curPause = !curPause;
    }

    private void PauseTrue() {
        curPause = true;
    }

    private void PauseFalse() {
        curPause = false;
    }

    private void Hold() {

        curHold = true;
    }

    private void UnHold() {

        curHold = false;
    }

    /// <summary>
    /// Unsubscribing before pooling keeps a pooled navigator from being recycled again by later
    /// game events.
    /// </summary>
    private void Recycle() {

        GameStateManager.OnGameStart -= Recycle;
        GameStateManager.OnGameExit -= Recycle;

        ObjectPool.Recycle(this.gameObject);
    }

    private void Hide() {

        Timing.KillCoroutines(navigateTag);

        InputManager.OnInput -= Reverse;
        InputManager.OnInput -= PauseToggle;

        InputManager.OnInput -= UnHold;
        InputManager.OnHold -= Hold;

        GameStateManager.OnGameStart -= Recycle;
        GameStateManager.OnGameExit -= Recycle;

        GameStateManager.OnGameEnd -= PauseTrue;
        GameStateManager.OnGameRevive -= PauseFalse;
    }
}
