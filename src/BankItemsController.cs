using UnityEngine;

/// <summary>The shop pane; BankFocus is the item it opens on.</summary>
public class BankItemsController : MonoBehaviour, IPane
{
    public static int BankFocus;

    public float Show()
    {
        gameObject.SetActive(true);
        return 0f;
    }

    public float Hide()
    {
        gameObject.SetActive(false);
        return 0f;
    }
}
