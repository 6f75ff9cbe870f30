/*
 * Shows how far the player has come toward the level end during a run, and the reached fraction on
 * the end screen. StartProgress resets state and starts a tagged coroutine that polls every 0.3
 * seconds; game end or a level end hit stops it, and game exit resets it. firstLoopDone, set when
 * the level end is reached, keeps the end bar hidden for that run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MEC;

public class ProgressBar : MonoBehaviour
{
   public Slider inGameProgressBar;
   public Slider endProgressBar;
   Transform playerPos;
   Transform endLevelPos;
   /// <summary>
   /// Distance measured when both objects were first found, which marks the empty end of the bar.
   /// </summary>
   float totalDistance;
   bool firstLoopDone;
   string trackProgressTag;

   void Awake()
   {
      trackProgressTag = this.GetHashCode() + "TrackProgress";

      Reset();

      GameStateManager.OnGameStart += StartProgress;
      GameStateManager.OnGameEnd += ShowFinalProgress;
      GameStateManager.OnGameExit += Reset;
      LevelEndTrigger.OnLevelEndTriggerHit += RemoveProgress;
   }

   void OnDestroy()
   {
      GameStateManager.OnGameStart -= StartProgress;
      GameStateManager.OnGameEnd -= ShowFinalProgress;
      GameStateManager.OnGameExit -= Reset;
      LevelEndTrigger.OnLevelEndTriggerHit -= RemoveProgress;
   }

   void Reset()
   {
      Timing. KillCoroutines(trackProgressTag);

      inGameProgressBar.value = 0f;
      inGameProgressBar.gameObject.SetActive(true);
      
      endProgressBar.value = 0f;
      endProgressBar.gameObject.SetActive(false);

      firstLoopDone = false;
      totalDistance = 0f;

      playerPos = null;
      endLevelPos = null;
   }

   void StartProgress()
   {
      Timing.KillCoroutines(trackProgressTag);

      Reset();
      Timing.RunCoroutine(TrackProgress(), trackProgressTag);
   }

   IEnumerator<float> TrackProgress()
   {
      // Waits a frame, so the last run's path and level end are back in the pool first.
      yield return Timing.WaitForOneFrame;
      while(true)
      {
         // InverseLerp from totalDistance down to 0 gives 0 at the start and 1 at the end: with
         // 100 units total and 25 left, the bar shows 0.75.
         if(playerPos != null && endLevelPos != null)
            inGameProgressBar.value = Mathf.InverseLerp(totalDistance, 0f, Vector3.Distance(playerPos.position, endLevelPos.position));
         else
         {
            // Objects are found by name from the frame after the game starts, since they spawn
            // with it; tracking waits until both exist.
            if(playerPos == null) playerPos = GameObject.Find("Player Path") == null ? null : GameObject.Find("Player Path").transform;
            if(endLevelPos == null) endLevelPos = GameObject.Find("Level End") == null ? null : GameObject.Find("Level End").transform;

            if(playerPos != null && endLevelPos != null) totalDistance = Vector3.Distance(playerPos.position, endLevelPos.position);
         }
         yield return Timing.WaitForSeconds(0.3f);
      }
   }

   void ShowFinalProgress()
   {
      Timing.KillCoroutines(trackProgressTag);

      // The end bar keeps the last polled value, which can trail the player by up to 0.3 seconds.
      endProgressBar.value = inGameProgressBar.value;
      
      inGameProgressBar.gameObject.SetActive(false);
      if(!firstLoopDone) endProgressBar.gameObject.SetActive(true);
   }

   void RemoveProgress()
   {
      Timing.KillCoroutines(trackProgressTag);
      
      // Reaching the level end hides the in-game bar now and, through firstLoopDone, the end bar
      // later.
      firstLoopDone = true;
      inGameProgressBar.gameObject.SetActive(false);
   }
}
