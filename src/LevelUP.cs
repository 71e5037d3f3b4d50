using System;
using UnityEngine;

/// <summary>The level-up panel that PopupController.ShowLevelUp fills.</summary>
public class LevelUP : MonoBehaviour
{
    public TextMesh SilverReward;
    public TextMesh GoldReward;
    public GameObject BoostRewardObj;
    public TextMesh BoostAmount;
    public SpriteRenderer BoostSptiteplaceHolder;
    public GameObject UnlockItems;
    public SpriteRenderer FirstItemUnlockedSprite;
    public GameObject SecondUnlockItems;
    public SpriteRenderer SecondItemUnlockedSprite;

    public Action ChcekItButton;

    /// <summary>The check-it button: closes the panel and runs the action it was given.</summary>
    public void CheckIt()
    {
        gameObject.SetActive(false);
        if (ChcekItButton != null)
        {
            ChcekItButton();
        }
    }
}
