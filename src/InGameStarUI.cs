/*
 * Shows the current level's star icons during play, filled for each star already recorded in
 * PlayerPrefs, and refreshes them on game start and whenever a Star collectible is picked up.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameStarUI : MonoBehaviour
{
    public Image[] stars;
    public Sprite[] starState;

    void Awake()
    {
        for(int i=0;i<stars.Length;i++)
            stars[i].sprite = starState[0];

        GameStateManager.OnGameStart += UpdateStars;
        Collectible.OnCollect += UpdateStars;
    }

    void OnDestroy()
    {
        GameStateManager.OnGameStart -= UpdateStars;
        Collectible.OnCollect -= UpdateStars;
    }

    /// <summary>
    /// This overload matches the OnCollect signature; other collect types are ignored.
    /// </summary>
    void UpdateStars(Collectible.CollectType type, int a)
    {
        if (type != Collectible.CollectType.Star)
            return;

        UpdateStars();
    }

    void UpdateStars()
    {
        // curStar counts only the stars shown for the difficulty, so Easy checks suffix 1 at index
        // 2, and Normal checks suffixes 1 to 3 at indices 1 to 3.
        int curStar = 1;

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = false;

            //disable star for other level
            if (LevelSpawner.i.curLevelInfo.difficulty == LevelInfo.Difficulty.Easy)
            {
                if (i != 2)
                    continue;
            }
            else if (LevelSpawner.i.curLevelInfo.difficulty == LevelInfo.Difficulty.Normal)
            {
                if (i == 0 || i == 4)
                    continue;
            }

            stars[i].enabled = true;

            if (PlayerPrefs.HasKey(LevelSpawner.i.curLevelInfo.name + "_Star_" + curStar))
                stars[i].sprite = starState[1];
            else
                stars[i].sprite = starState[0];

            curStar++;
        }
    }
}
