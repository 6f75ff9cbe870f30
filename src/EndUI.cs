/*
 * Drives the end-of-run screen: the final score, a new-highscore label, revive or restart options,
 * and per-level star icons. Game-state events reset it on start or exit, refresh it on game end,
 * and count down revives when the player revives. On game end the score text is blanked and filled
 * 0.2 seconds later by a tagged MEC coroutine that reads the Score value from PlayerPrefs. Revives
 * are counted per run, because Initialize restores curRevivesPerRun on every start or exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MEC;

public class EndUI : MonoBehaviour
{
    public int revivesPerRun = 1;
    int curRevivesPerRun;
    public TMP_Text continueText;
    public string continueRevive = "Continue?";
    public string continueRestart = "Try again?";
    public Button reviveAdBtn;
    public Button reviveShardBtn;
    public Button restartBtn;
    public Button toMenuBtn;
    
    [Space(10)]
    public TMP_Text endScore;
    public GameObject newHighScoreLabel;

    [Space(10)]
    public int reviveShardCost;

    [Space(10)]
    public Image[] stars;
    public Sprite[] starState;

    string delayUpdateScoreTag;

    void Awake()
    {
        // The hash code makes the tag unique per instance, so killing this coroutine leaves other
        // instances' coroutines running.
        delayUpdateScoreTag = this.GetHashCode() + "DelayUpdateUI";

        Initialize();

        GameStateManager.OnGameStart += Reset;
        GameStateManager.OnGameExit += Reset;

        GameStateManager.OnGameEnd += DelayUpdateScore;
        GameStateManager.OnGameRevive += DepleteRevives;
        InGameScore.OnNewHighscore += NewHighScore;
    }

    void OnDestroy()
    {
        GameStateManager.OnGameStart -= Reset;
        GameStateManager.OnGameExit -= Reset;
        GameStateManager.OnGameEnd -= DelayUpdateScore;
        GameStateManager.OnGameRevive -= DepleteRevives;
        InGameScore.OnNewHighscore -= NewHighScore;
    }

    void Initialize()
    {
        curRevivesPerRun = revivesPerRun;

        newHighScoreLabel.SetActive(false);

        endScore.text = string.Empty;

        UpdateUI();
    }

    void NewHighScore()
    {
        newHighScoreLabel.SetActive(true);
    }

    void UpdateUI()
    {
        //button
        restartBtn.interactable = true;
        restartBtn.gameObject.SetActive(true);
        toMenuBtn.interactable = true;
        toMenuBtn.gameObject.SetActive(true);

        //score
        endScore.text = PlayerPrefs.GetInt("Score", 0).ToString("0");

        //revive button
        if (curRevivesPerRun > 0)
        {
            continueText.text = continueRevive;

            reviveAdBtn.interactable = true;
            reviveAdBtn.gameObject.SetActive(true);

            reviveShardBtn.gameObject.SetActive(true);

            // When the stored Shard count is below reviveShardCost, the shard button stays visible
            // but is greyed to 25% alpha and made non-interactable.
            if (PlayerPrefs.GetInt("Shard", 0) >= reviveShardCost)
            {
                reviveShardBtn.interactable = true;
                reviveShardBtn.image.color = new Color(1, 1, 1, 1);
            }
            else
            {
                reviveShardBtn.interactable = false;
                reviveShardBtn.image.color = new Color(1, 1, 1, 0.25f);
            }
        }
        else
        {
            continueText.text = continueRestart;

            reviveAdBtn.interactable = false;
            reviveAdBtn.gameObject.SetActive(false);

            reviveShardBtn.interactable = false;
            reviveShardBtn.gameObject.SetActive(false);
        }

        //star
        if (LevelSpawner.i != null && LevelSpawner.i.curLevelInfo != null)
        {
            // starCount numbers only the stars that are shown, so the key suffix runs 1, 2, 3
            // whatever the array index. Easy shows index 2 only (key _Star_1), Normal shows
            // indices 1 to 3 (keys _Star_1 to _Star_3), and any other difficulty shows every star.
            int starCount = 1;

            for (int i = 0; i < stars.Length; i++ )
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

                if (PlayerPrefs.HasKey(LevelSpawner.i.curLevelInfo.name + "_Star_" + starCount))
                    stars[i].sprite = starState[1];
                else
                    stars[i].sprite = starState[0];

                starCount++;
            }
        }
    }

    void DelayUpdateScore()
    {
        // Killing first stops two delayed updates from overlapping if the game ends again quickly.
        // UpdateUI writes the score, and it is then cleared so the score only appears after the
        // delay.
        Timing.KillCoroutines(delayUpdateScoreTag);

        UpdateUI();

        endScore.text = string.Empty;
        Timing.RunCoroutine(_DelayUpdateScore(), delayUpdateScoreTag);
    }

    IEnumerator<float> _DelayUpdateScore()
    {
        yield return Timing.WaitForSeconds(0.2f);
        endScore.text = PlayerPrefs.GetInt("Score", 0).ToString("0");
    }
    
    void DepleteRevives()
    {
        // There is no floor at zero; UpdateUI treats any value at or below zero as no revives
        // left.
        curRevivesPerRun--;
    }

    void Reset()
    {
        Initialize();
    }
}
