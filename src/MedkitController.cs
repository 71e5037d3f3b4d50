using UnityEngine;

/// <summary>The player's medkit; it heals the hired mercenary.</summary>
public class MedkitController : MonoBehaviour
{
    public GameController gameController;

    /// <summary>Uses one medkit to bring the hired mercenary back to full health.</summary>
    public void HealMerc()
    {
        if (Global.Medkit > 0 && gameController.MercenaryHired != null)
        {
            Global.Medkit--;
            gameController.MercenaryHired.HP = 100;
        }
    }
}
