/*
 * Fades a TMP text in when a game starts, holds it, then fades it out, while a game exit or end
 * hides it at once. Show and Hide share one tag, so either cancels whatever fade is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;
using TMPro;

public class MiniStartTutorial : MonoBehaviour
{
   TMP_Text tut;
   string fadeTag;
   float fadeSpd = 0.55f;

   void Awake()
   {
      fadeTag = this.GetHashCode() + "Fade";
      tut = GetComponent<TMP_Text>();
      tut.color = new Color(1f, 1f, 1f, 0f);
      GameStateManager.OnGameStart += Show;
      GameStateManager.OnGameExit += Hide;
      GameStateManager.OnGameEnd += Hide;
   }

   void OnDestroy()
   {
      GameStateManager.OnGameStart -= Show;
      GameStateManager.OnGameExit -= Hide;
      GameStateManager.OnGameEnd -= Hide;
   }

   void Show()
   {
      Timing.KillCoroutines(fadeTag);
      Timing.RunCoroutine(_Show(), fadeTag);
   }
   IEnumerator<float> _Show()
   {
      while(tut.color.a < 1f)
      {
         // At 0.55 alpha per second the fade-in takes about 1.8 seconds, and the fade-out the
         // same.
         tut.color = new Color(tut.color.r, tut.color.g, tut.color.b, tut.color.a + Timing.DeltaTime * fadeSpd);
         yield return 0f;
      }
      yield return Timing.WaitForSeconds(2.5f);
      // The fade-out runs under the same tag, so a later Show or Hide cancels it too.
      Timing.RunCoroutine(_Hide(), fadeTag);
   }

   void Hide()
   {
      Timing.KillCoroutines(fadeTag);
      Timing.RunCoroutine(_Hide(true), fadeTag);
   }
   IEnumerator<float> _Hide(bool instant = false)
   {
      if(instant) tut.color = new Color(tut.color.r, tut.color.g, tut.color.b, 0f);
      while(tut.color.a > 0f)
      {
         tut.color = new Color(tut.color.r, tut.color.g, tut.color.b, tut.color.a - Timing.DeltaTime * fadeSpd);
         yield return 0f;
      }
   }
}
