using UnityEngine;

/// <summary>The mission complete banner.</summary>
public class ShowMissionComplete : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
