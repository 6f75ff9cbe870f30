/*
 * Drives the level select screen from saved prefs: the current index lives under "CurLevel", and a
 * level counts as unlocked when its "_Unlocked" key exists, whatever its value. Navigation and
 * unlocking write prefs first and then call UpdateUI, which reads them back and redraws
 * everything. Events tell other screens about unlocks, background changes and the chosen level. At
 * start and after data deletion the selection goes back to level 0, and level 0 is unlocked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelSelectUI : MonoBehaviour
{
   public Transform curLevelPathAnchor;
   GameObject curLevelPath;
   public TMP_Text levelNumber;
   public TMP_Text levelName;
   public GameObject highscoreLabel;
   public TMP_Text highscoreCount;
   public TMP_Text lockedText;
   public Button back;
   public Button next;
   public Button playBtn;
   public Button powerUpBtn;
   public Button cashShopBtn;
   public Button unlockBtn;
   public TMP_Text unlockPrice;
   public GameObject levelPathTraveler;
   public LevelInfo[] levels;
   /// <summary>
   /// Copy of "CurLevel", refreshed by every UpdateUI.
   /// </summary>
   int curLevel;
   public Image[] starsObtained;
   public Sprite[] starState;
   float curLevelPathScale = 0.5f;
   [TextArea]
   public string lockText = "<size=+80><color=yellow>Locked:</color></size>\nCollect <color=yellow>%</color></size> more stars!";

   public static event Action<LevelInfo> OnSelectLevel;
   public static event Action<bool> OnUnlockLevel;
   public static event Action<Sprite> OnLevelSelectBGChange;

   void Awake()
   {
      GameStateManager.OnSwitchMenu += Open;
      OptionsUI.OnDeleteData += UnlockFirstLevel;
   }

   void OnDestroy()
   {
      GameStateManager.OnSwitchMenu -= Open;
      OptionsUI.OnDeleteData -= UnlockFirstLevel;
   }

   void Start()
   {
      UnlockFirstLevel();
      UpdateUI();
   }

   void Open(GameStateManager.Menu menu)
   {
      if(menu != GameStateManager.Menu.LevelSelect) return;
      Initialize();
   }

   void UnlockFirstLevel()
   {
      curLevel = 0;
      PlayerPrefs.SetInt("CurLevel", 0);

      // OnUnlockLevel(true) fires only when the first level's key did not exist yet, as on a first
      // run or after deleting data.
      if(!PlayerPrefs.HasKey(levels[0].name + "_Unlocked") && OnUnlockLevel != null) OnUnlockLevel(true);
      PlayerPrefs.SetInt(levels[0].name + "_Unlocked", 0);

      if(OnLevelSelectBGChange != null) OnLevelSelectBGChange(levels[0].bg);
   }

   void Initialize()
   {
      UpdateUI(true);
   }

   //Called from Unity's UI (navigation button)
   public void Navigate(int step)
   {
      // The index is clamped, so stepping -1 from level 0 stays at 0 and stepping past the last
      // level stays on it.
      PlayerPrefs.SetInt("CurLevel", Mathf.Clamp(curLevel + step, 0, levels.Length - 1));
      UpdateUI(true);
   }

   void UpdateUI(bool showPath = false)
   {
      curLevel = PlayerPrefs.GetInt("CurLevel", 0);
      // The previous path preview goes back to the pool on every redraw, so at most one exists; a
      // new one is spawned only when showPath is true, which Start does not pass.
      if(curLevelPath != null) ObjectPool.Recycle(curLevelPath);
      levelNumber.text = "Level " + (curLevel + 1);

      if(curLevel > 0)
      {
         back.interactable = true;
         back.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
      }
      else
      {
         back.interactable = false;
         back.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
      }
      if(curLevel < levels.Length - 1)
      {
         next.interactable = true;
         next.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
      }
      else
      {
         next.interactable = false;
         next.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
      }

      //Level Locked
      levelName.text = "- ??? -";
      // Everything starts in the locked state, and the branches below turn on only what their
      // state needs.
      highscoreCount.text = string.Empty;
      highscoreLabel.SetActive(false);
      playBtn.interactable = false;
      playBtn.gameObject.SetActive(false);
      powerUpBtn.interactable = false;
      powerUpBtn.gameObject.SetActive(false);
      cashShopBtn.interactable = false;
      cashShopBtn.gameObject.SetActive(false);
      unlockBtn.interactable = false;
      unlockBtn.gameObject.SetActive(false);
      unlockPrice.text = string.Empty;
      lockedText.text = string.Empty;
      for(int i = 0; i < starsObtained.Length; i++) starsObtained[i].enabled = false;

      //Level Unlocked
      if(PlayerPrefs.HasKey(levels[curLevel].name + "_Unlocked"))
      {
         levelName.text = "- The " + levels[curLevel].name + " -";
         highscoreCount.text = PlayerPrefs.GetInt(levels[curLevel].name + "_HighScore", 0).ToString("0");
         highscoreLabel.SetActive(true);
         playBtn.interactable = true;
         playBtn.gameObject.SetActive(true);
         powerUpBtn.interactable = true;
         powerUpBtn.gameObject.SetActive(true);
         cashShopBtn.interactable = true;
         cashShopBtn.gameObject.SetActive(true);

         if(showPath)
         {
            curLevelPath = ObjectPool.Spawn(levels[curLevel].playerPath, curLevelPathAnchor.position);
            curLevelPath.transform.localScale = Vector3.one * curLevelPathScale;
         }
         if(OnLevelSelectBGChange != null) OnLevelSelectBGChange(levels[curLevel].bg);
         // j numbers only the stars actually shown, starting at 1, so it matches the "_Star_" keys
         // while i walks the images.
         int j = 1;
         
         for(int i = 0; i < starsObtained.Length; i++)
         {
            starsObtained[i].enabled = false;
            // Easy shows only image 2 and Normal only images 1 to 3, while other difficulties show
            // every image; for Normal, images 1, 2 and 3 check stars 1, 2 and 3.
            if(levels[curLevel].difficulty == LevelInfo.Difficulty.Easy && i != 2) continue;
            if(levels[curLevel].difficulty == LevelInfo.Difficulty.Normal && (i < 1 || i > 3)) continue;

            if(PlayerPrefs.HasKey(levels[curLevel].name + "_Star_" + j)) starsObtained[i].sprite = starState[1];
            else starsObtained[i].sprite = starState[0];

            starsObtained[i].enabled = true;
            j += 1;
         }

      }
      //Need Unlock
      else if(PlayerPrefs.GetInt("Star", 0) >= levels[curLevel].starUnlockReq)
      {
         // Enough stars reveals the unlock button, but it is usable only with enough shards; the
         // price is shown either way.
         if(PlayerPrefs.GetInt("Shard", 0) >= levels[curLevel].shardUnlockReq)
         {
            unlockBtn.interactable = true;
            unlockBtn.image.color = new Color(1f, 1f, 1f, 1f);
         }
         else
         {
            unlockBtn.interactable = false;
            unlockBtn.image.color = new Color(1f, 1f, 1f, 0.3f);
         }

         unlockPrice.text = levels[curLevel].shardUnlockReq.ToString("0");
         unlockBtn.gameObject.SetActive(true);
      }
      //Locked
      else
      {
         // The % in lockText becomes the number of stars still missing: needing 10 with 4 gives 6.
         lockedText.text = lockText.Replace("%", (levels[curLevel].starUnlockReq - PlayerPrefs.GetInt("Star", 0)).ToString("0"));
      }
   }

   public void Unlock()
   {
      // Reading with the price as the default makes a missing "Shard" key yield 0 rather than a
      // negative count.
      PlayerPrefs.SetInt("Shard", PlayerPrefs.GetInt("Shard", levels[curLevel].shardUnlockReq) - levels[curLevel].shardUnlockReq);

      // Creating the key is what unlocks the level; the 0 stored is never checked here.
      PlayerPrefs.SetInt(levels[curLevel].name + "_Unlocked", 0);
      if(OnUnlockLevel != null) OnUnlockLevel(false);
      UpdateUI(true);
   }

   public void SelectLevel()
   {
      // Only raises the event with the current LevelInfo.
      if(OnSelectLevel != null) OnSelectLevel(levels[curLevel]);
   }
}
