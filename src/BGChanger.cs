/*
 * Swaps the sprite of this object's Image to whatever background LevelSelectUI broadcasts,
 * subscribing in Awake and unsubscribing on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGChanger : MonoBehaviour
{
    Image bgImg;

    void Awake()
    {
        bgImg = GetComponent<Image>();
        LevelSelectUI.OnLevelSelectBGChange += BGChange;
    }

    void OnDestroy()
    {
        LevelSelectUI.OnLevelSelectBGChange -= BGChange;
    }

    void BGChange(Sprite newBG)
    {
        bgImg.sprite = newBG;
    }
}
