/*
 * Spins its object about the z axis for as long as it is enabled, using a tagged coroutine, and
 * each enable restarts the spin with a fresh start angle, speed and direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;

public class ContinuousRotate : MonoBehaviour
{
   public Vector2 rotateSpdRange = new Vector2(5f, 5f);
   public bool randomStartRotate;

   [Space(10)]
   public bool randomDir;
   public bool reverseDir;
   string rotateTag;

   void OnDisable()
   {
      Timing.KillCoroutines(rotateTag);
   }

   void OnDestroy()
   {
      Timing.KillCoroutines(rotateTag);
   }

   void OnEnable()
   {
      // The tag is built once from the hash code, so each instance kills only its own coroutine.
      if(rotateTag == null) rotateTag = this.GetHashCode() + "Rotate";

      Timing.KillCoroutines(rotateTag);
      Timing.RunCoroutine(Rotate(), rotateTag);
   }

   IEnumerator<float> Rotate()
   {
      if(randomStartRotate) transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 360));
      else transform.eulerAngles = Vector3.zero;

      float pickedRotateSpd = UnityEngine.Random.Range(rotateSpdRange.x, rotateSpdRange.y);
      int changeDir = 1;

      if(reverseDir) changeDir = -1;
      if(randomDir)
      {
         // Range with ints excludes 100, so ranNum is 0 to 99 and only 51 to 99 flip the
         // direction: 49 chances in 100.
         int ranNum = UnityEngine.Random.Range(0, 100);

         if(ranNum > 50)
         {
            if(changeDir > 0) changeDir = -1;
            else changeDir = 1;
         }
      }

      while(true)
      {
         // The speed is in degrees per second, since Rotate takes degrees and the step is scaled
         // by the frame time.
         transform.Rotate(changeDir * Vector3.forward * pickedRotateSpd * Timing.DeltaTime);
         yield return 0f;
      }
   }
}
