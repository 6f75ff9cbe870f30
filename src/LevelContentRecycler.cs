/*
 * Returns pooled level content to the pool once it falls to the spawner's clean-up height, and
 * raises an obstacle or shooting-star pass event on the way; disabling or destroying stops the
 * wait, and enabling restarts it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;

public class LevelContentRecycler : MonoBehaviour
{
   public bool isShootingStar;
   public bool isObstacle;
   public static event Action OnObstaclePass;
   public static event Action OnShootingStarPass;
   string waitTag;

   void OnDisable()
   {
      Hide();
   }

   void OnDestroy()
   {
      Hide();
   }

   void OnEnable()
   {
      if(waitTag == null) waitTag = this.GetHashCode() + "Wait";

      Timing.KillCoroutines(waitTag);
      Timing.RunCoroutine(Wait(), waitTag);
   }

   IEnumerator<float> Wait()
   {
      // The threshold is read once, and the object is recycled on the first check, every 0.05
      // seconds, that finds it at or below it.
      float spawnThresholdY = LevelSpawner.i.spawnClean.position.y;
      while(transform.position.y > spawnThresholdY)
      {
         yield return Timing.WaitForSeconds(0.05f);
      }

      Recycle();
   }

   void Recycle()
   {
      ObjectPool.Recycle(gameObject);
      if(isObstacle && OnObstaclePass != null) OnObstaclePass();
      if(isShootingStar && OnShootingStarPass != null) OnShootingStarPass();
   }

   void Hide()
   {
      Timing.KillCoroutines(waitTag);
   }
}
