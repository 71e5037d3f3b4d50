using UnityEngine;

/// <summary>
/// The menu scene: keeps the current pane, hides it when another is shown, and handles the back key.
/// </summary>
public class MenuController : MonoBehaviour
{
    public static bool IsTutorial;
    public static int TutorialPage;
    // Cleared while the armory fills the armor; PlayMission waits for it.
    public static bool CanPlayMission = true;

    public PopupController popupController;
    public MissionArmory missionArmory;
    public BankItemsController shop;

    IPane current;

    void Update()
    {
        // As in the game scene, the back key runs and clears the registered back action. With none
        // set it toggles the exit popup.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Global.BackAction != null)
            {
                Global.BackAction();
                Global.BackAction = null;
            }
            else
            {
                popupController.ShowExitPopup();
            }
        }
    }

    /// <summary>Hides the current pane and makes this one current.</summary>
    public float ShowPane(IPane pane)
    {
        HideCurrent();
        current = pane;
        return pane.Show();
    }

    public void ShowMissionArmory()
    {
        ShowPane(missionArmory);
    }

    public void ShowShop()
    {
        ShowPane(shop);
    }

    public void HideCurrent()
    {
        if (current != null)
        {
            current.Hide();
        }
        current = null;
    }
}
