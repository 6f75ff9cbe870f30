/*
 * Shows a reward popup by enabling its Canvas, choosing text and buttons by whether a saved claim
 * flag exists; claiming sets the flag, adds rewardAmount to the saved Shard count, raises both
 * static events and hides the canvas.
 */
using UnityEngine;
using TMPro;
using System;

public class DailyRewardsPopup : MonoBehaviour
{
    [TextArea] public string rewardAllowedText;
    [TextArea] public string rewardUnallowedText;
    public TMP_Text rewardText;
    public GameObject claimBtn;
    public GameObject closeBtn;

    public int rewardAmount = 50;

    Canvas canvas;


    public static event Action OnClaim;
    public static event Action<int> OnClaimAmount;

    private void Awake()
    {
        canvas = GetComponent<Canvas>();
    }

    public void Open()
    {
        canvas.enabled = true;
        // Only the key's presence matters, not its stored value, and this class never deletes it.
        if (PlayerPrefs.HasKey("DailyRewardClaimed"))
        {
            rewardText.text = rewardUnallowedText;
            claimBtn.SetActive(false);
            closeBtn.SetActive(true);
        }
        else
        {
            // Every "%" becomes the amount, so "Get %" with 50 shows "Get 50".
            rewardText.text = rewardAllowedText.Replace("%", rewardAmount.ToString());
            claimBtn.SetActive(true);
            closeBtn.SetActive(false);
        }

    }

    public void GetReward()
    {
        PlayerPrefs.SetInt("DailyRewardClaimed", 0);
        // The total is clamped to 0..9999, so 9980 plus 50 stores 9999.
        PlayerPrefs.SetInt("Shard", Mathf.Clamp(PlayerPrefs.GetInt("Shard", 0) + rewardAmount, 0, 9999));

        OnClaim?.Invoke();
        OnClaimAmount?.Invoke(rewardAmount);

        Close();
    }
    public void Close()
    {
        canvas.enabled = false;
    }
}
