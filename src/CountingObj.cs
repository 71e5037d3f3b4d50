using UnityEngine;

/// <summary>The countdown message near the mission's end.</summary>
public class CountingObj : MonoBehaviour
{
    public TextMesh text;

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
