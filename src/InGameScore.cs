/*
 * Keeps the score for the current run: a tagged coroutine adds one point per tick and collectibles
 * add their points, both clamped to non-negative int range. On game end it stores the run score
 * under Score. If that beats the stored high score for the selected level, it saves it and raises
 * the highscore events. On exit it reports a positive score through OnGetScore and zeroes it. A
 * revive restarts the ticking without resetting the total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using MEC;

public class InGameScore : MonoBehaviour
{
    TMP_Text scoreText;

    int totalScore;
    string scoreUpdateTag;
    string levelName;
    float scoreIncTime = 0.3f;

    public static event System.Action OnNewHighscore;
    public static event Action<string> OnNewHighscoreName;
    public static event Action<int> OnGetScore;

    void Awake()
    {
        scoreUpdateTag = this.GetHashCode() + "ScoreUpdate";

        scoreText = GetComponent<TMP_Text>();
        scoreText.text = string.Empty;

        LevelSelectUI.OnSelectLevel += GetLevelName;

        GameStateManager.OnGameStart += StartScore;
        GameStateManager.OnGameRevive += ContinueScore;
        GameStateManager.OnGameExit += EndScore;

        GameStateManager.OnGameEnd += RecordScore;

        Collectible.OnCollect += GetScore;
    }

    void OnDestroy()
    {
        LevelSelectUI.OnSelectLevel -= GetLevelName;
        GameStateManager.OnGameStart -= StartScore;
        GameStateManager.OnGameRevive -= ContinueScore;
        GameStateManager.OnGameExit -= EndScore;
        GameStateManager.OnGameEnd -= RecordScore;
        Collectible.OnCollect -= GetScore;
    }

    void GetLevelName(LevelInfo levelInfo)
    {
        levelName = levelInfo.name;
    }

    IEnumerator<float> ScoreUpdate()
    {
        scoreText.text = string.Empty;

        // With the booster key the interval shrinks from 0.3 to 0.195 seconds, about 5.1 points
        // per second instead of 3.3.
        float trueScoreIncTime = scoreIncTime;

        if (PlayerPrefs.HasKey("PowerUp_Booster"))
            trueScoreIncTime *= 0.65f;

        //always increase score
        while(true)
        {
            totalScore = Mathf.Clamp(totalScore + 1, 0, Int32.MaxValue);
            scoreText.text = totalScore.ToString("0");

            yield return Timing.WaitForSeconds(trueScoreIncTime);
        }
    }

    void StartScore()
    {
        Timing.KillCoroutines(scoreUpdateTag);

        totalScore = 0;

        Timing.RunCoroutine(ScoreUpdate(), scoreUpdateTag);
    }

    void GetScore(Collectible.CollectType type, int points)
    {
        totalScore = Mathf.Clamp(totalScore + points, 0, Int32.MaxValue);
    }

    void EndScore()
    {
        Timing.KillCoroutines(scoreUpdateTag);

        if (totalScore > 0)
        {
            OnGetScore?.Invoke(totalScore);
            totalScore = 0;
        }
    }

    void RecordScore()
    {
        Timing.KillCoroutines(scoreUpdateTag);

        PlayerPrefs.SetInt("Score", totalScore);
        // The key is the last selected level's name plus _HighScore; a tie does not count as a new
        // high score.
        if (totalScore > PlayerPrefs.GetInt(levelName + "_HighScore", 0))
        {
            PlayerPrefs.SetInt(levelName + "_HighScore", totalScore);
            OnNewHighscore?.Invoke();
            OnNewHighscoreName?.Invoke(levelName);
        }
    }

    void ContinueScore()
    {
        // Nothing is killed or reset here: RecordScore already stopped the coroutine, and the
        // total carries over from before the game ended.
        Timing.RunCoroutine(ScoreUpdate(), scoreUpdateTag);
    }
}
